/*
 * Abstract row base for actor tables, adding Name and ResourceName in columns 1 and 2 after the
 * Key.
 */
using FlexFramework.Excel;

namespace Zensator.DreamTower
{
    [System.Serializable]
    [TableAttribute(0)]
    public abstract class FtDataInfo_Actor_base : FtDataInfo
    {
        [ColumnAttribute(1)] 
        public string        Name;
        [ColumnAttribute(2)] 
        public string        ResourceName;

    }
}
