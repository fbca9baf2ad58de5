using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class MapSectionInfo { 	public int id { get; set; }
	public int chapter_id { get; set; }
	public string name { get; set; }
	public int pos_x { get; set; }
	public int pos_y { get; set; }
	public int size { get; set; }
	public int require { get; set; }
}

public class MapSectionSize
{
    public const int small = 1;
    public const int big = 2;
}

/// <summary>
/// Ordered opposite to GridCellState: Completed is 0 here.
/// </summary>
public class SectionCellState
{
    public const int Completed = 0;
	public const int Unlocked = 1;
	public const int Locked = 2;
}
}
