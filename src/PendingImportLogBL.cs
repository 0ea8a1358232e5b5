/*
 * Forwards pending import log operations (list, detail and save) to an MF miscellaneous DAL chosen
 * by the PendingImportLog selector. Each public method asks CreateDALInstance for a new DAL, makes
 * one call on it, returns the DAL's result unchanged and drops the reference in its finally block.
 * No state is kept besides the DataLib given to the constructor, and exceptions pass through the
 * bare catch blocks unchanged.
 */
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    //Referenced Namespace
    using System.Data;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
    using Bralerio.Shared.VMGold.MF;
    using Bralerio.Shared.DataAccess;


    public class PendingImportLogBL
    {
        //Declaration Section
        private DataLib dataLibrary = null;

        public PendingImportLogBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// Returns the DAL's table for filterBy, which is not inspected here.
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            try
            {
                iMFMiscellaneousDAL = CreateDALInstance();
                return iMFMiscellaneousDAL.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFMiscellaneousDAL = null;
            }
        }

        /// <summary>
        /// Same pattern as GetData, but it returns the DAL's DataSet for detail rows.
        /// </summary>
        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            try
            {
                iMFMiscellaneousDAL = CreateDALInstance();
                return iMFMiscellaneousDAL.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFMiscellaneousDAL = null;
            }
        
        }

        /// <summary>
        /// The boolean comes straight from the DAL's SaveData, and masterTable is handed over
        /// without checks.
        /// </summary>
        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;

            try
            {
                iMFMiscellaneousDAL = CreateDALInstance();
                return iMFMiscellaneousDAL.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFMiscellaneousDAL = null;
            }

        }

        /// <summary>
        /// A new factory is built from the stored DataLib each time, so every public call gets its
        /// own DAL instance.
        /// </summary>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory oMFMiscellaneousDALFactory = null;
            try
            {
                oMFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                iMFMiscellaneousDAL = oMFMiscellaneousDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.PendingImportLog);
            }
            catch
            {
                throw;
            }
            finally
            {
                oMFMiscellaneousDALFactory = null;
            }
            return iMFMiscellaneousDAL;
        }
    }
}
