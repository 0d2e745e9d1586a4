namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// A stored object that can also be found by a second, alternate key (a setting by name, an
    /// incident by its number).
    /// </summary>
    public interface IAltPrimaryKeyDatabaseObject : IDatabaseObject, IDatabaseAltPrimaryKey
    {
    }
}
