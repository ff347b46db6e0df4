using System;
using System.Windows;

namespace JALRALOR
{
    /// <summary>
    /// Interaction logic for VersionInfoWindow.xaml
    /// </summary>
    public partial class VersionInfoView : Window
    {
        public VersionInfoView()
        {
            InitializeComponent();

            //Spell Version Information
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // ProductVersion is read through System.Windows.Forms, not from the assembly object
            // above.
            lbVersion.DataContext = new { Version = System.Windows.Forms.Application.ProductVersion }; //Application Version

            // Inherited attributes are not searched and only the first match is read. A label
            // whose attribute is missing gets no DataContext.
            object[] attribs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                string str = ((System.Reflection.AssemblyProductAttribute)attribs[0]).Product;
                lbProduct.DataContext = new { Product = str }; //Application Product
            }

            attribs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                string str = ((System.Reflection.AssemblyCopyrightAttribute)attribs[0]).Copyright;
                lbCopyRight.DataContext = new { Copyright = str }; //Application Copyright
            }

            attribs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                string str = ((System.Reflection.AssemblyCompanyAttribute)attribs[0]).Company;
                lbCompany.DataContext = new { Company = str }; //Application Company
            }
        }

        #region Startup & Close

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
