using BRITEVEX.Battle;
using UnityEngine;

namespace BRITEVEX.BoosterItem
{
    /// <summary>
    /// A crate in the battle: opened by a swing, it drops a pickup that heals by its percent.
    /// </summary>
    public class NativeAdsScript : MonoBehaviour
    {
        [SerializeField] private GameObject healthPrefab;
        [SerializeField] private int percent = 30;
        [SerializeField] private float lifetime = 5f;

        public void OnOpen()
        {
            GameObject go = Instantiate(healthPrefab);
            go.transform.position = transform.position;
            go.GetComponent<HealthScripts>().OnAddForce(lifetime, percent);
            Destroy(gameObject);
        }
    }
}
