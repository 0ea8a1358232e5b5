/*
 * Reads and saves folio KYC data by handing each request to the data layer. GetDetailData and
 * SaveData each get an IMFMiscellaneousDAL for MFMiscellaneous.FolioKYC through CreateDALInstance
 * and return the DAL's result, rethrowing any exception unchanged. The DAL is created afresh for
 * each call from the DataLib given to the constructor, so the class keeps no other state.
 */
using System;
using System.Data;
using System.Data.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// This Class will handle Folio KYC
    /// </summary>
    public class FolioKYCBL
    {
        #region Declaration Section
        DataLib dataLibrary = null;
        #endregion

        #region Constructor
        public FolioKYCBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// To Get Folio KYC Details
        /// </summary>
        /// <param name="filterBy"></param>
        /// <returns></returns>
        public DataSet GetDetailData(Object filterBy)
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // The filter object is passed on unchanged, and the DAL's DataSet is returned as
                // is.
                return MFMiscellaneousDAL.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                MFMiscellaneousDAL = null;
            }
        }

        /// <summary>
        /// Save Folio KYC Data
        /// </summary>
        /// <param name="masterTable"></param>
        /// <returns></returns>
        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // SaveData passes a single DataTable, not a DataSet, and returns the DAL's boolean
                // as is.
                return MFMiscellaneousDAL.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                MFMiscellaneousDAL = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create a Concrete DAL Objec 
        /// </summary>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory MFMiscellaneousDALFactory = null;
            try
            {
                MFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // A new factory is built for each call and dropped in finally, so only the
                // returned DAL stays with the caller.
                MFMiscellaneousDAL = MFMiscellaneousDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.FolioKYC);
            }
            catch
            {
                throw;
            }
            finally
            {
                MFMiscellaneousDALFactory = null;
            }
            return MFMiscellaneousDAL;
        }

        #endregion

    }
}
