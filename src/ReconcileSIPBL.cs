/*
 * Fetches the reconcile data set by passing the caller's filter, unchanged, to the data-access
 * object that the miscellaneous factory returns for RECONCILESIP. Each GetDetailData call gets
 * that object through CreateDALInstance, and nothing is cached between calls. The only state kept
 * is the DataLib given to the constructor.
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
    public class ReconcileSIPBL
    {
        #region Global Variables
        /// <summary>
        /// Set once by the constructor and handed to a new factory on every call; this class never
        /// checks it for null.
        /// </summary>
        DataLib dataLibrary;
        #endregion

        #region Constructor
        public ReconcileSIPBL( DataLib dataLib )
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
                // The filter is not inspected here, so its expected shape is whatever the
                // RECONCILESIP data-access object accepts; any exception is rethrown unchanged.
                return imfMiscDALExtnd.GetDetailData( filterBy );
            }
            catch( System.Exception )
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
                mfMiscDALFactory = new MFMiscellaneousDALFactory( dataLibrary );
                // A new factory is asked on every call and the result is kept only in a local, so
                // no data-access object outlives one GetDetailData call.
                imfMiscDALExtnd = mfMiscDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.RECONCILESIP);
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

        #endregion



    }
}
