/*
 * Holds two path strings as properties over one SettingsManager.stPathSettings value, which the
 * constructor creates. Setters write only when the string differs, and null is stored like any
 * other value.
 */
namespace JALRALOR.Model
{
    class PathSettings
    {
        public PathSettings()
        {
            stPathData = new SettingsManager.stPathSettings();
        }
        public string FirstPath
        {
            get { return stPathData.str1stPath; }
            set
            {
                if (stPathData.str1stPath != value)
                {
                    stPathData.str1stPath = value;
                }
            }
        }


        public string SecondPath
        {
            get { return stPathData.str2ndPath; }
            set
            {
                if (stPathData.str2ndPath != value)
                {
                    stPathData.str2ndPath = value;
                }
            }
        }

        /// <summary>
        /// Internal, so code in the same assembly can read or replace the whole value the
        /// properties work on.
        /// </summary>
        internal SettingsManager.stPathSettings stPathData;
    }

}
