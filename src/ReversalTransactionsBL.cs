/*
 * Reads and saves reversal transactions through the data-access object that the miscellaneous
 * factory returns for REVERSALTRANSACTIONS. GetDetailData returns a DataSet for the caller's
 * filter, and SaveData passes a DataTable through and returns the data layer's bool. Each public
 * method calls CreateDALInstance for its own object, so the two share only the DataLib from the
 * constructor and can be called in any order.
 */
using System;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using System.Data;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class ReversalTransactionsBL
    {
        #region Global Variables
        /// <summary>
        /// Set only by the constructor and passed to a new factory on each call.
        /// </summary>
        DataLib dataLibrary;
        #endregion

        #region Constructor
        public ReversalTransactionsBL( DataLib dataLib )
        {
            dataLibrary = dataLib;
        }
        #endregion

        #region Public Methods

        public DataSet GetDetailData( object filterBy )
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                // The filter reaches the data layer unchanged; exceptions from the factory or the
                // query are rethrown as they are.
                return imfMiscDALExtnd.GetDetailData( filterBy );
            }
            catch ( System.Exception )
            {
                
                throw;
            }
            finally 
            {
                imfMiscDALExtnd = null;
            }

        }

        /// <summary>
        /// Takes a single DataTable rather than a DataSet, and returns the data layer's bool with
        /// no checks added here.
        /// </summary>
        public bool SaveData( DataTable masterTable )
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                return imfMiscDALExtnd.SaveData( masterTable );
            }
            catch ( System.Exception )
            {
                throw;
            }
            finally 
            {
                imfMiscDALExtnd = null;
            }
        }

        #endregion

        #region Private Methods

        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // The factory is discarded in the finally block and the object it returns is not
                // stored in a field, so every public call works with its own object.
                imfMiscDALExtnd = mfMiscDALFactory.
                    GetMFMiscellaneousDALExtended(
                    MFMiscellaneous.REVERSALTRANSACTIONS );
            }
            catch 
            {
                throw;
            }
            finally 
            {
                mfMiscDALFactory=null;
            }
            return imfMiscDALExtnd;
        }

        #endregion
    }
}
