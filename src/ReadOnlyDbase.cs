/// <summary>
/// Builds a new Dbase filled from the given one through ImportDbase.
/// </summary>
public class ReadOnlyDbase : Swift.Lib.Dbase
{
    public ReadOnlyDbase(Swift.Lib.Dbase db)
    {
        ImportDbase(db);
    }
}
