namespace BRITEVEX.DB
{
    /// <summary>
    /// A skill's value at each skill level; entry 0 is level 1.
    /// </summary>
    [System.Serializable]
    public class SkillInfomation
    {
        public int[] ValueSkill;
    }
}
