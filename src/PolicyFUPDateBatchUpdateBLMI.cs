/*
 * Gives batch-update access to policy FUP dates through an MI miscellaneous DAL chosen by the
 * PolicyFUPDateBatchUpdate selector. The DAL is cached per instance after the first call. Each
 * public method calls CreateDALInstance and then forwards its argument, returning the DAL's result
 * unchanged.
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
    // Form/User Control:	- PolicyFUPDateBatchUpdateBLMI

    // Purpose		:	    - For PolicyFUPDateBatchUpdateBLMI

    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public class PolicyFUPDateBatchUpdateBLMI
    {
        //Declaration Section
        private IMIMiscellaneousDALMI iMIMiscellaneous = null; 
        private DataLib dataLibrary = null;

        public PolicyFUPDateBatchUpdateBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// processParameters is forwarded unread to the DAL's detail query.
        /// </summary>
        public DataSet GetDetailData(object processParameters)
        {
            CreateDALInstance();
            return iMIMiscellaneous.GetDetailData(processParameters);
        }
        /// <summary>
        /// Returns the DAL's table for filterBy without changes.
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            CreateDALInstance();
            return iMIMiscellaneous.GetData(filterBy);
        }

        /// <summary>
        /// Returns the DAL's save result, and masterTable is not checked first.
        /// </summary>
        public bool SaveData(DataTable masterTable)
        {
            CreateDALInstance();
            return iMIMiscellaneous.SaveData(masterTable);
        }
        /// <summary>
        /// Runs the factory only while the field is null, and the bare catch rethrows unchanged.
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                if (iMIMiscellaneous == null)
                {
                    iMIMiscellaneous = Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF.MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.PolicyFUPDateBatchUpdate);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}//End of Namespace
