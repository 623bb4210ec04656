/*
 * Floating combat texts: the public Show methods fix each text's content, size, colour and
 * optional sprite, and Spawn builds one instance from textPrefab and starts Rise on this manager.
 * Rise moves it from its position toward position plus offset, then destroys it. The manager is a
 * scene singleton reached through ins.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Floating texts: each rises by the given offset over the given time, then goes.
    /// </summary>
    public class CombatTextManager : MonoBehaviour
    {
        public static CombatTextManager ins;
        [SerializeField] private GameObject textPrefab;
        [SerializeField] private Sprite goldSprite;
        [SerializeField] private Sprite healthSprite;
        [SerializeField] private Sprite rankUpSprite;

        private void Awake()
        {
            if (ins == null)
                ins = this;
            else
                Destroy(gameObject);
        }

        public void Show(string text, int size, Color color, Vector3 position, Vector3 offset, float time)
        {
            Spawn(text, size, color, null, position, offset, time);
        }

        public void ShowImageGold(int value, Vector3 position, Vector3 offset, float time)
        {
            // A value of 15 shows as "+15" in yellow beside the gold sprite.
            Spawn("+" + value, 32, Color.yellow, goldSprite, position, offset, time);
        }

        public void ShowImageHealth(Vector3 position, Vector3 offset, float time)
        {
            Spawn("+HP", 32, Color.green, healthSprite, position, offset, time);
        }

        public void ShowImageHero(int value, Vector3 position, Vector3 offset, float time)
        {
            Spawn("-" + value, 32, Color.red, null, position, offset, time);
        }

        public void ShowRankUp(Vector3 position, Vector3 offset, float time)
        {
            Spawn("Rank Up", 40, Color.yellow, rankUpSprite, position, offset, time);
        }

        private void Spawn(string text, int size, Color color, Sprite sprite, Vector3 position, Vector3 offset, float time)
        {
            GameObject go = Instantiate(textPrefab);
            go.transform.position = position;
            TextMeshProUGUI floatText = go.GetComponent<TextMeshProUGUI>();
            floatText.text = text;
            floatText.fontSize = size;
            floatText.color = color;
            Image image = go.GetComponent<Image>();
            image.sprite = sprite;
            // The image is hidden when no sprite is given, so Show and ShowImageHero display text
            // alone.
            image.enabled = sprite != null;
            StartCoroutine(Rise(go.transform, position, offset, time));
        }

        private IEnumerator Rise(Transform floatText, Vector3 position, Vector3 offset, float time)
        {
            for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime)
            {
                // Linear: with offset TwoY over 0.75 s, the text is 1 unit up at 0.375 s; the loop
                // stops before elapsed reaches time, so the last frame falls just short of the
                // full offset.
                floatText.position = position + offset * (elapsed / time);
                yield return null;
            }
            Destroy(floatText.gameObject);
        }
    }
}
