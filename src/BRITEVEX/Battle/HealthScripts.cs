/*
 * Handles a health pickup that pops straight up when launched, expires after its lifetime and is
 * collected within 1.5 units of the point halfOneY above the hero. The one-argument OnAddForce
 * gives a normal pickup handled by EachHealth; the two-argument one marks the ad-native kind,
 * whose percent goes to EachHealthAdsNative. Either kind shows the health image, plays its sound
 * and is removed through BattleManager.
 */
using UnityEngine;
using BRITEVEX.Contans;
namespace BRITEVEX.Battle
{
    public class HealthScripts : MonoBehaviour
    {
        private Rigidbody2D rigid;
        private AudioSource audioSource;
        private float lifetime = 5f;
        private bool isHealthAdNative;
        private int percent;
        private void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();
            audioSource = GetComponent<AudioSource>();
        }
        public void OnAddForce(float time)
        {
            rigid.AddForce(new Vector2(0, 7), ForceMode2D.Impulse);
            lifetime = time;
        }
        public void OnAddForce(float time,int percent)
        {
            rigid.AddForce(new Vector2(0, 7), ForceMode2D.Impulse);
            lifetime = time;
            isHealthAdNative = true;
            this.percent = percent;
        }
        // Update is called once per frame
        void Update()
        {
            if (lifetime > 0)
            {
                lifetime -= Time.deltaTime;
                // Only a countdown that passes below zero destroys it; landing exactly on 0 stops
                // the countdown without removing the pickup.
                if (lifetime < 0)
                {
                    DestroyItSelf();
                }
            }
            if (Vector2.Distance(transform.position, BattleManager.ins.heroPlayer.transform.position+CONSTANTS.halfOneY) <= 1.5f)
            {
                if (!isHealthAdNative)
                {
                    BattleManager.ins.EachHealth();
                }
                else
                {
                    BattleManager.ins.EachHealthAdsNative(percent);
                }
                CombatTextManager.ins.ShowImageHealth( transform.position, CONSTANTS.TwoY, 0.75f);
                audioSource.Play();
                DestroyItSelf();
            }
        }
        public void DestroyItSelf()
        {
            BattleManager.ins.DestroyGameObject(this.gameObject);
        }
    }
}
