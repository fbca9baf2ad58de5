/*
 * Describes a keyed domain that collects dirty objects, flushes them, exports itself as a Dbase,
 * and refreshes from one Dbase or an array of them.
 */
using Swift.Lib;

namespace Swift
{
    public interface IDataDomain
    {
        string DomainKey
        {
            get;
            set;
        }

        void AddDirtyObject(IDirtyObject ob);
        void FlushDirtyObject();
        Dbase ExportToDbase();

        /// <summary>
        /// 批量更新
        /// </summary>
        void Refresh(Dbase[] dbArr);
        /// <summary>
        /// 增量更新
        /// </summary>
        void Refresh(Dbase db);

        bool IsVirtual
        {
            get;
            set;
        }
    }
}
