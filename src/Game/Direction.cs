/*
 * The four track directions an enemy can face.
 */
namespace TALRANIA.Game 
{
    public enum Direction
    {
        Left,
        Up,
        Right,
        Down
    }
}
