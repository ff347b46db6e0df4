/*
 * Exposes the frame layout settings held in one SettingsManager.stFrameSettings value as
 * properties. An upper and a lower block each have a large symbol column flag, its width and text
 * height, a row count and row height, and the widths and text heights of the symbol and product
 * columns. A single text height covers the unit name. Each getter reads the stFrameSettings field,
 * and each setter writes to it only when the value differs, with no range check or notification.
 */
namespace JALRALOR.Model
{
    class FrameSettings
    {
        /// <summary>
        /// Public, so callers can read or replace the whole value at once; the properties work
        /// through it and see any replacement.
        /// </summary>
        public SettingsManager.stFrameSettings stFrameSettings;

        /// <summary>
        /// Starts from a newly constructed settings value, so every property first returns that
        /// value's defaults.
        /// </summary>
        public FrameSettings()
        {
            stFrameSettings = new SettingsManager.stFrameSettings();
        }

        /// <summary>
        /// Backed by bIsAvailableUpperLargeSymbolColumn; whether the column is used at all is
        /// decided by this flag, separately from its width below.
        /// </summary>
        public bool DispUpperLargSymbol
        {
            get { return stFrameSettings.bIsAvailableUpperLargeSymbolColumn; }
            set
            {
                if (stFrameSettings.bIsAvailableUpperLargeSymbolColumn != value)
                {
                    stFrameSettings.bIsAvailableUpperLargeSymbolColumn = value;
                }
            }
        }

        /// <summary>
        /// 上段大枠記号列の幅（mm）
        /// </summary>
        public double UpperLargSymbolColWidth
        {
            get { return stFrameSettings.dblUpperLargeSymbolColWidth; }
            set
            {
                if (stFrameSettings.dblUpperLargeSymbolColWidth != value)
                {
                    stFrameSettings.dblUpperLargeSymbolColWidth = value;
                }
            }
        }
        /// <summary>
        /// Size here is a text height: it reads and writes dblUpperLargeSymbolStringHeight, not a
        /// column width.
        /// </summary>
        public double UpperLargSymbolSize
        {
            get { return stFrameSettings.dblUpperLargeSymbolStringHeight; }
            set
            {
                if (stFrameSettings.dblUpperLargeSymbolStringHeight != value)
                {
                    stFrameSettings.dblUpperLargeSymbolStringHeight = value;
                }
            }
        }



        /// <summary>
        /// Stored as given, so zero or a negative count is kept unchanged.
        /// </summary>
        public int UpperRowCount
        {
            get { return stFrameSettings.iUpperRowCount; }
            set
            {
                if (stFrameSettings.iUpperRowCount != value)
                {
                    stFrameSettings.iUpperRowCount = value;
                }
            }
        }
        /// <summary>
        /// Height of each upper row, stored separately from the row count.
        /// </summary>
        public double UpperRowHeight
        {
            get { return stFrameSettings.dblUpperRowHeight; }
            set
            {
                if (stFrameSettings.dblUpperRowHeight != value)
                {
                    stFrameSettings.dblUpperRowHeight = value;
                }
            }
        }
        public double UpperRowSymbolColWidth
        {
            get { return stFrameSettings.dblUpperRowSymbolColWidth; }
            set
            {
                if (stFrameSettings.dblUpperRowSymbolColWidth != value)
                {
                    stFrameSettings.dblUpperRowSymbolColWidth = value;
                }
            }
        }
        public double UpperRowProductColWidth
        {
            get { return stFrameSettings.dblUpperRowProductColWidth; }
            set
            {
                if (stFrameSettings.dblUpperRowProductColWidth!= value)
                {
                    stFrameSettings.dblUpperRowProductColWidth = value;
                }
            }
        }
        /// <summary>
        /// Text height for the upper symbol column, kept apart from that column's width above.
        /// </summary>
        public double UpperRowSymbolSize
        {
            get { return stFrameSettings.dblUpperRowSymbolStringHeight; }
            set
            {
                if (stFrameSettings.dblUpperRowSymbolStringHeight != value)
                {
                    stFrameSettings.dblUpperRowSymbolStringHeight = value;
                }
            }
        }
        /// <summary>
        /// Text height for the upper product column, backed by dblUpperRowProductStringHeight.
        /// </summary>
        public double UpperRowProductSize
        {
            get { return stFrameSettings.dblUpperRowProductStringHeight; }
            set
            {
                if (stFrameSettings.dblUpperRowProductStringHeight != value)
                {
                    stFrameSettings.dblUpperRowProductStringHeight = value;
                }
            }
        }

        /// <summary>
        /// The lower-block members mirror the upper ones one for one, but are backed by the Lower
        /// fields, so changing one block never touches the other.
        /// </summary>
        public bool DispLowerLargSymbol
        {
            get { return stFrameSettings.bIsAvailableLowerLargeSymbolColumn; }
            set
            {
                if (stFrameSettings.bIsAvailableLowerLargeSymbolColumn != value)
                {
                    stFrameSettings.bIsAvailableLowerLargeSymbolColumn = value;
                }
            }
        }

        /// <summary>
        /// 下段大枠記号列の幅（mm）
        /// </summary>
        public double LowerLargSymbolColWidth
        {
            get { return stFrameSettings.dblLowerLargeSymbolColWidth; }
            set
            {
                if (stFrameSettings.dblLowerLargeSymbolColWidth!= value)
                {
                    stFrameSettings.dblLowerLargeSymbolColWidth = value;
                }
            }
        }
        /// <summary>
        /// Size here is a text height: it reads and writes dblLowerLargeSymbolStringHeight.
        /// </summary>
        public double LowerLargSymbolSize
        {
            get { return stFrameSettings.dblLowerLargeSymbolStringHeight; }
            set
            {
                if (stFrameSettings.dblLowerLargeSymbolStringHeight != value)
                {
                    stFrameSettings.dblLowerLargeSymbolStringHeight = value;
                }
            }
        }



        /// <summary>
        /// Stored as given, so zero or a negative count is kept unchanged.
        /// </summary>
        public int LowerRowCount
        {
            get { return stFrameSettings.iLowerRowCount; }
            set
            {
                if (stFrameSettings.iLowerRowCount != value)
                {
                    stFrameSettings.iLowerRowCount = value;
                }
            }
        }
        public double LowerRowHeight
        {
            get { return stFrameSettings.dblLowerRowHeight; }
            set
            {
                if (stFrameSettings.dblLowerRowHeight != value)
                {
                    stFrameSettings.dblLowerRowHeight = value;
                }
            }
        }
        public double LowerRowSymbolColWidth
        {
            get { return stFrameSettings.dblLowerRowSymbolColWidth; }
            set
            {
                if (stFrameSettings.dblLowerRowSymbolColWidth != value)
                {
                    stFrameSettings.dblLowerRowSymbolColWidth = value;
                }
            }
        }
        public double LowerRowProductColWidth
        {
            get { return stFrameSettings.dblLowerRowProductColWidth; }
            set
            {
                if (stFrameSettings.dblLowerRowProductColWidth!= value)
                {
                    stFrameSettings.dblLowerRowProductColWidth = value;
                }
            }
        }
        /// <summary>
        /// Text height for the lower symbol column, kept apart from that column's width above.
        /// </summary>
        public double LowerRowSymbolSize
        {
            get { return stFrameSettings.dblLowerRowSymbolStringHeight; }
            set
            {
                if (stFrameSettings.dblLowerRowSymbolStringHeight != value)
                {
                    stFrameSettings.dblLowerRowSymbolStringHeight = value;
                }
            }
        }
        public double LowerRowProductSize
        {
            get { return stFrameSettings.dblLowerRowProductStringHeight; }
            set
            {
                if (stFrameSettings.dblLowerRowProductStringHeight != value)
                {
                    stFrameSettings.dblLowerRowProductStringHeight = value;
                }
            }
        }



        /// <summary>
        /// Backed by dblUnitStringHight; it is the only setting in this class that is not split
        /// into an upper and a lower value.
        /// </summary>
        public double UnitNameSize
        {
            get { return stFrameSettings.dblUnitStringHight; }
            set
            {
                if (stFrameSettings.dblUnitStringHight != value)
                {
                    stFrameSettings.dblUnitStringHight = value;
                }
            }
        }

        public void SetRowSettings(int iRow, SettingsManager.stFrameSettings stSettings)
        {

        }



    }
}
