/*
 * Reads and saves policy admin charges through an MI miscellaneous DAL chosen by the
 * PolicyAdminCharges selector. The DAL is created on first use and cached in a field. GetData and
 * SaveData each call CreateDALInstance before touching the field, and exceptions are not wrapped
 * anywhere here.
 */
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    //Referenced Namespace
    using System.Data;
    
    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    using Bralerio.Shared.DataAccess;
    using Bralerio.Shared.VMGold.MF;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Form/User Control:	- PolicyAdminChargesBLMI

    // Purpose		:	    - For PolicyAdminChargesBLMI.

    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public class PolicyAdminChargesBLMI
    {
        //Declaration Section
        private IMIMiscellaneousDALMI iMIMiscellaneous = null;
        private DataLib dataLibrary = null;

        public PolicyAdminChargesBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// There is no try block, so DAL exceptions reach the caller as thrown.
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            CreateDALInstance();
            return iMIMiscellaneous.GetData(filterBy);
        }
        /// <summary>
        /// Returns the DAL's save result unchanged.
        /// </summary>
        public bool SaveData(DataTable masterTable)
        {
            CreateDALInstance();
            return iMIMiscellaneous.SaveData(masterTable);
        }

        /// <summary>
        /// The factory runs only while the field is null. A failed attempt leaves it null, so the
        /// next call retries.
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                if(iMIMiscellaneous==null)
                    iMIMiscellaneous = Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF.MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.PolicyAdminCharges);
            }
            catch
            {
                throw;
            }
            
        }
    }
}//End of Namespace
