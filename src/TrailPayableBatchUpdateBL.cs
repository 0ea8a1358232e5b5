/*
 * Loads and saves trail payable batch updates through the data-access object that the
 * miscellaneous factory returns for TRAILPAYABLEBATCHUPDATE. SaveData takes a DataSet,
 * GetDetailData returns a DataSet and GetData a DataTable, each passing the caller's argument
 * through unchanged. Every method gets its own object through CreateDALInstance, so calls do not
 * depend on one another. The only state kept is the DataLib from the constructor.
 */
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class TrailPayableBatchUpdateBL
    {
        /// <summary>
        /// Set once by the constructor and handed to the factory on every call.
        /// </summary>
        DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public TrailPayableBatchUpdateBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// This used to save the broker details
        /// </summary>
        public bool SaveData(DataSet masterTable)
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                // The data layer's bool is returned as is; exceptions are rethrown unchanged.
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
        /// This used to load the data
        /// </summary>
        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                // Returns the full DataSet the data layer builds for the filter.
                return imfMiscDALExtnd.GetDetailData(filterBy);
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
        /// This used to load the data
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                // Same filter pass-through as GetDetailData, but the data layer returns a single
                // DataTable.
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
        /// This used for creating dal instance
        /// </summary>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory( dataLibrary );
                // Not cached in a field, so each public call works with its own data-access
                // object.
                imfMiscDALExtnd = mfMiscDALFactory.GetMFMiscellaneousDALExtended( MFMiscellaneous.TRAILPAYABLEBATCHUPDATE );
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
