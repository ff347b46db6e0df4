
namespace JALRALOR.Model
{
    /// <summary>
    /// Drawing settings. Each setter writes only when the value differs; no range is enforced, so
    /// zero or negative counts and sizes are kept as given.
    /// </summary>
    class DrawingSettings
    {
        /// <summary>
        /// This is a public mutable struct field. Editing it directly bypasses the properties, and
        /// copying it gives an independent copy.
        /// </summary>
        public stDrawSettingsData stDrawingSetting;

        public struct stDrawSettingsData
        {
            public int iDrawingSize;                    //作図サイズ
            public int iFrameCountX;                    //割付表数（横）
            public int iFrameCountY;                    //割付表数（縦）
            public double dbStartPosX;                  //開始位置（横）
            public double dbStartPosY;                  //開始位置（縦）
            public bool bIsDispalyFrame;                //枠表示有無
            public double dbFrameSizeX;                 //枠横座標
            public double dbFrameSizeY;                 //枠縦座標
            public bool bAuto;                          //自動設定フラグ
        }

        public DrawingSettings()
        {
            // All fields start at their defaults: zero counts, zero sizes, false flags.
            stDrawingSetting = new stDrawSettingsData();
        }

        /// <summary>
        /// Sheet size code. The meaning of each number is decided by the code that reads it.
        /// </summary>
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
