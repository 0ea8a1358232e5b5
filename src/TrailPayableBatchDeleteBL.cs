/*
 * Loads and saves trail payable batch deletions through the data-access object that the
 * miscellaneous factory returns for TRAILPAYABLEBATCHDELETE. GetData returns a DataTable for the
 * caller's filter and SaveData passes a DataTable through and returns the data layer's bool. Each
 * method builds its own object through CreateDALInstance, so the class keeps only the DataLib
 * given to its constructor.
 */
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Class to save batch delete
    /// </summary>
    public class TrailPayableBatchDeleteBL
    {

        /// <summary>
        /// Set once by the constructor and passed to the factory on every call.
        /// </summary>
        DataLib dataLibrary = null;
        /// <summary>
        /// Default cons
        /// </summary>
        public TrailPayableBatchDeleteBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// This used to save the broker details
        /// </summary>
        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                // The DataTable goes to the data layer unchanged; any exception is rethrown as it
                // is.
                return imfMiscDALExtnd.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally 
            {
                imfMiscDALExtnd = null;
            }
        }

        /// <summary>
        /// This used to load data
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                // No filtering or checks happen here; the result is whatever the data layer
                // returns for this filter.
                return imfMiscDALExtnd.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally 
            {
                imfMiscDALExtnd = null;
            }
        }

        /// <summary>
        /// Private fucntion to create dal instance
        /// </summary>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // Asked anew on every call and not stored, so no data-access state is carried
                // between SaveData and GetData.
                imfMiscDALExtnd = mfMiscDALFactory.
                    GetMFMiscellaneousDALExtended( MFMiscellaneous.TRAILPAYABLEBATCHDELETE );
            }
            catch
            {
                throw;
            }
            finally
            {
                mfMiscDALFactory = null;
            }
            return imfMiscDALExtnd;
        }
    }
}
