using System.Collections;
using UnityEngine;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Moves the camera by a small random offset each frame for a short time, then puts it back.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        public enum Types { LOW }
        public enum TypesAxis { All }
        [SerializeField] private float duration = 0.2f;
        [SerializeField] private float amount = 0.1f;

        public void ShakeCamera(Types type, TypesAxis axis)
        {
            StartCoroutine(Shake());
        }

        private IEnumerator Shake()
        {
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                Vector3 offset = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
                transform.position += offset;
                yield return null;
                transform.position -= offset;
            }
        }
    }
}
