
/*
 * Exposes the drawing size, frame counts, start position, frame size, the frame display flag and
 * the auto flag as properties over one SettingsManager.stDrawingSettings value held in
 * stDrawingSetting. Every getter reads that field. Every setter writes to it only when the new
 * value differs, with no range check and no notification, so zero or negative values are stored as
 * given.
 */
namespace JALRALOR.Model
{
    class DrawingSettings
    {
        /// <summary>
        /// Public, so callers can read or replace the whole settings value at once. The properties
        /// read and write through it, so a replacement changes what every property returns.
        /// </summary>
        public SettingsManager.stDrawingSettings stDrawingSetting;

        /// <summary>
        /// Starts from a newly constructed settings value, so every property first returns that
        /// value's defaults.
        /// </summary>
        public DrawingSettings()
        {
            stDrawingSetting = new SettingsManager.stDrawingSettings();
        }

        public int DrawingSize
        {
            get { return stDrawingSetting.iDrawingSize; }
            set
            {
                if (stDrawingSetting.iDrawingSize != value)
                {
                    stDrawingSetting.iDrawingSize = value;
                }
            }
        }

        public int FrameCountX
        {
            get { return stDrawingSetting.iFrameCountX; }
            set
            {
                if (stDrawingSetting.iFrameCountX != value)
                {
                    stDrawingSetting.iFrameCountX = value;
                }
            }
        }

        public int FrameCountY
        {
            get { return stDrawingSetting.iFrameCountY; }
            set
            {
                if (stDrawingSetting.iFrameCountY != value)
                {
                    stDrawingSetting.iFrameCountY = value;
                }
            }
        }

        public double StartPosX
        {
            get { return stDrawingSetting.dbStartPosX; }
            // For a double, NaN never equals itself, so a NaN passed in is always written.
            set
            {
                if (stDrawingSetting.dbStartPosX != value)
                {
                    stDrawingSetting.dbStartPosX = value;
                }
            }
        }

        public double StartPosY
        {
            get { return stDrawingSetting.dbStartPosY; }
            set
            {
                if (stDrawingSetting.dbStartPosY != value)
                {
                    stDrawingSetting.dbStartPosY = value;
                }
            }
        }

        /// <summary>
        /// The property and the field both use this spelling, and callers must use it as written.
        /// </summary>
        public bool IsDispalyFrame
        {
            get { return stDrawingSetting.bIsDispalyFrame; }
            set
            {
                if (stDrawingSetting.bIsDispalyFrame != value)
                {
                    stDrawingSetting.bIsDispalyFrame = value;
                }
            }
        }

        public double FrameSizeX
        {
            get { return stDrawingSetting.dbFrameSizeX; }
            set
            {
                if (stDrawingSetting.dbFrameSizeX != value)
                {
                    stDrawingSetting.dbFrameSizeX = value;
                }
            }
        }

        public double FrameSizeY
        {
            get { return stDrawingSetting.dbFrameSizeY; }
            set
            {
                if (stDrawingSetting.dbFrameSizeY != value)
                {
                    stDrawingSetting.dbFrameSizeY = value;
                }
            }
        }

        /// <summary>
        /// Backed by the field bAuto, whose name differs from the property name.
        /// </summary>
        public bool AutoSetting
        {
            get { return stDrawingSetting.bAuto; }
            set
            {
                if (stDrawingSetting.bAuto != value)
                {
                    stDrawingSetting.bAuto = value;
                }
            }
        }
    }
}
