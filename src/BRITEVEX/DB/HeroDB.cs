namespace BRITEVEX.DB
{
    /// <summary>
    /// One row of a hero's stat table; row i holds the stats of level i + 1.
    /// </summary>
    [System.Serializable]
    public class HeroDB
    {
        public float health;
        public float damage;
        public float damage2;
        public float isDef;
        public float moveSpeed;
        public float isCrit1;
        public float isCrit2;
        public float bullet;
    }
}
