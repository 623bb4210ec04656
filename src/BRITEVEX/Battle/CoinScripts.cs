/*
 * Handles a dropped coin. OnAddForce launches it and sets its lifetime and gold value. Each frame
 * it counts the lifetime down and drifts toward the hero while booster slot 3 is active or the
 * battle is won. Within 1.25 units of the point halfOneY above the hero, it credits the value
 * through BattleManager, shows the gold text, plays its sound and removes itself.
 */
using UnityEngine;
using BRITEVEX.Contans;
namespace BRITEVEX.Battle
{
    public class CoinScripts : MonoBehaviour
    {
        private Rigidbody2D rigid;
        private AudioSource audioSource;
        private int value;
        private float lifetime = 5f;
        private float speed = 6;
        private void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();
            audioSource = GetComponent<AudioSource>();
        }
        public void OnAddForce(float time,int value)
        {
            // x is -1 or +1 at random; y is 4, 5 or 6, since the integer Range excludes 7.
            rigid.AddForce(new Vector2(Random.Range(0, 2) > 0 ? -1 : 1, Random.Range(4, 7)), ForceMode2D.Impulse);
            lifetime = time;
            this.value = value;
        }
        // Update is called once per frame
        void Update()
        {
            if (lifetime > 0)
            {
                lifetime -= Time.deltaTime;
                // Only a countdown that passes below zero destroys the coin; one that lands
                // exactly on 0, or starts at 0 or less, leaves it until picked up.
                if (lifetime < 0)
                {
                    DestroyItSelf();
                }
            }
            if (LevelManager.ins.boosterCanUse[3] || BattleManager.ins.isWin)
            {
                var step = speed * Time.deltaTime;
                transform.position = Vector2.MoveTowards(transform.position, BattleManager.ins.heroPlayer.transform.position + CONSTANTS.halfOneY, step);
            }
            if (Vector2.Distance(transform.position, BattleManager.ins.heroPlayer.transform.position + CONSTANTS.halfOneY) <= 1.25f)
            {
                BattleManager.ins.EachCoin(value);                
                CombatTextManager.ins.ShowImageGold(value, transform.position, CONSTANTS.TwoY, 0.75f);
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
