using UnityEngine;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// A shot: it flies until it meets an enemy, hits that one only, then goes; unspent, it goes
    /// after its lifetime.
    /// </summary>
    public class ShotProjectileObject : MonoBehaviour
    {
        [SerializeField] private float lifetime = 2f;
        [SerializeField] private float radius = 0.5f;
        private float damage;
        private bool isCrit;

        public void LauchProjectile(Vector3 direction, bool isFacingRight, float damage, bool isCrit)
        {
            this.damage = damage;
            this.isCrit = isCrit;
        }

        private void Update()
        {
            lifetime -= Time.deltaTime;
            Collider2D col = Physics2D.OverlapCircle(transform.position, radius, LayerMask.GetMask("Enemy"));
            if (col != null)
            {
                col.GetComponent<UnitEnemyObject>().TakeDamage(damage, isCrit, false, false);
                enabled = false;
                Destroy(gameObject);
            }
            else if (lifetime <= 0)
            {
                enabled = false;
                Destroy(gameObject);
            }
        }
    }
}
