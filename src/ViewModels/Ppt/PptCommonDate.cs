namespace daltelor.ViewModels.Ppt
{
    public partial class PptCommonDate
    {
        /// <summary>
        /// Empty parameterless constructor; creating an instance does nothing beyond default field
        /// initialization.
        /// </summary>
        public PptCommonDate() 
        {
        }
    }
}
