/*
 * Reads and saves premium allocation charges through an MI miscellaneous DAL chosen by the
 * PremiumAllocationCharges selector. The DAL is created on first use and cached per instance. Both
 * public methods call CreateDALInstance before using the field.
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
    // Form/User Control:	- PremiumAllocationChargesBLMI

    // Purpose		:	    - For PremiumAllocationChargesBLMI.

    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public class PremiumAllocationChargesBLMI
    {
        //Declaration Section
        private IMIMiscellaneousDALMI iMIMiscellaneous = null; 
        private DataLib dataLibrary = null;

        public PremiumAllocationChargesBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// There is no try block, so query exceptions reach the caller unchanged.
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            CreateDALInstance();
            return iMIMiscellaneous.GetData(filterBy);
        }
        /// <summary>
        /// Returns the DAL's boolean save result as is.
        /// </summary>
        public bool SaveData(DataTable masterTable)
        {
            CreateDALInstance();
            return iMIMiscellaneous.SaveData(masterTable);
        }

        /// <summary>
        /// The null check keeps one DAL per instance. A failed creation leaves the field null, so
        /// it is retried on the next call.
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                if(iMIMiscellaneous==null)
                    iMIMiscellaneous = Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF.MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.PremiumAllocationCharges);
            }
            catch
            {
                throw;
            }
            
        }
    }
}//End of Namespace
