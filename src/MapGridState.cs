using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class GridCellState {
    public const int Completed = 3;
    public const int Unlocked = 2;
    public const int Locked = 1;
    public const int Invisible = 0;
}
 }
