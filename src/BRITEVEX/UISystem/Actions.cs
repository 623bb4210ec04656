/*
 * Names two screen actions, Back and Exit, with values 0 and 1.
 */
namespace BRITEVEX.UISystem
{
    public enum Actions
    {
        Back,
        Exit
    }
}
