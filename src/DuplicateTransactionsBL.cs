/*
 * Sends duplicate-transaction reads and saves straight to the data layer. GetData, GetDetailData
 * and SaveData each get an IMFMiscellaneousDALExtended for MFMiscellaneous.DuplicateTransactions
 * through CreateDALInstance. Each returns the DAL's result unchanged, and exceptions are rethrown
 * as they are. No DAL is kept between calls, so the DataLib given to the constructor is the only
 * state.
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
    public class DuplicateTransactionsBL
    {
        #region Declaration Section

        DataLib dataLibrary;

        #endregion

        #region Constructor

        public DuplicateTransactionsBL (DataLib dataLib)
        {
            dataLibrary  = dataLib;
        }
        #endregion
       
        #region Public Methods

        public DataTable GetData(Object filterBy)
        {
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // filterBy is handed to the DAL untouched. This class neither checks nor reshapes
                // it.
                return MFMiscellaneousDAL.GetData(filterBy);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                MFMiscellaneousDAL = null;
            }
        }

        public DataSet GetDetailData(Object filterBy)
        {
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // Same path as GetData, but the DAL returns a DataSet of detail tables instead of
                // a single table.
                return MFMiscellaneousDAL.GetDetailData(filterBy);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                MFMiscellaneousDAL = null;
            }
        }

        public bool SaveData(DataSet detailData)
        {
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // The DataSet goes to the DAL whole, and its boolean result is returned directly.
                return MFMiscellaneousDAL.SaveData(detailData);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                MFMiscellaneousDAL = null;
            }
        }

        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory MFMiscellaneousDALFactory = null;
            try
            {
                // A factory is built from the stored DataLib on each call, so every public call
                // asks for the DuplicateTransactions DAL again instead of reusing one.
                MFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                MFMiscellaneousDAL = MFMiscellaneousDALFactory.GetMFMiscellaneousDALExtended(
                    MFMiscellaneous.DuplicateTransactions);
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
