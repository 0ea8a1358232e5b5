/*
 * Loads and saves trail receivable batch deletions through an IMFBrokerageDAL that the
 * miscellaneous factory returns for TRAILRECEIVABLEBATCHDELETE. GetData returns a DataTable for
 * the caller's filter and SaveData passes a DataSet through and returns the data layer's bool.
 * Each method gets its own object through CreateDALInstance, so the class keeps only the DataLib
 * from its constructor.
 */
using Bralerio.Shared.DataAccess;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Class to save batch delete
    /// </summary>
    public class TrailReceivableBatchDeleteBL
    {

        /// <summary>
        /// Set once by the constructor and passed to the factory on each call.
        /// </summary>
        DataLib dataLibrary = null;
        /// <summary>
        /// Default cons
        /// </summary>
        public TrailReceivableBatchDeleteBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// This used to save the data
        /// </summary>
        public bool SaveData( DataSet masterData )
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            try
            {
                imfBrokerageDAL = CreateDALInstance();
                // The DataSet reaches the data layer unchanged; any exception is rethrown as it
                // is.
                return imfBrokerageDAL.SaveData( masterData );
            }
            catch
            {
                throw;
            }
            finally 
            {
                imfBrokerageDAL = null;
            }
        }

        /// <summary>
        /// This used to load the data
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            try
            {
                imfBrokerageDAL = CreateDALInstance();
                // No checks happen here; the result is whatever the data layer returns for this
                // filter.
                return imfBrokerageDAL.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally 
            {
                imfBrokerageDAL = null;
            }
        }
        
        /// <summary>
        /// Private method to create dal instance
        /// </summary>
        private IMFBrokerageDAL CreateDALInstance()
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory( dataLibrary );
                // Uses the brokerage interface rather than the extended miscellaneous one, and the
                // object is not stored between calls.
                imfBrokerageDAL = mfMiscDALFactory.GetMFBrokerageDAL(MFMiscellaneous.TRAILRECEIVABLEBATCHDELETE);
                
            }
            catch
            {
                throw;
            }
            finally 
            {
                mfMiscDALFactory = null;
            }
            return imfBrokerageDAL;
        }
    }
}
