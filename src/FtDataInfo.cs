/*
 * Abstract base for spreadsheet row types: column 0 is the integer Key, and subclasses override
 * DataInfoType.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.DreamTower
{
    [Serializable]
    [TableAttribute(0)]
    public abstract class FtDataInfo : JDataInfo
    {
        [ColumnAttribute(0)] 
        public int Key;

        /// <summary>
        /// Defaults to Unknown; each row subclass overrides it to tag its kind.
        /// </summary>
        public virtual eDataInfoType DataInfoType => eDataInfoType.Unknown;

    }//  -----------------
}
