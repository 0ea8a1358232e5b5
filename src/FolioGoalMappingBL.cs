/*
 * Routes folio-to-goal mapping reads, saves and deletes to the data layer. Every method gets an
 * IMFMiscellaneousDAL for MFMiscellaneous.FolioGoalMapping from CreateDALInstance, which builds a
 * new factory each time, and returns the DAL's result. Exceptions are rethrown unchanged. SaveData
 * takes a single DataTable, while GetDetailData and GetData return a DataSet and a DataTable for a
 * filter object. DeleteMaster also needs the DAL object to implement IMiscellaneousDEDAL.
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
    /// This Class will handle Folio and Goal Mapping
    /// </summary>
    public class FolioGoalMappingBL
    {
        #region Declaration Section
        DataLib dataLibrary = null;
        #endregion

        #region Constructor
        public FolioGoalMappingBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        #endregion

        
        #region Public Methods

        /// <summary>
        /// Save Folio and Goal Mapping Data
        /// </summary>
        /// <param name="masterTable"></param>
        /// <returns></returns>
        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // The whole mapping table goes to the DAL in one call, and its boolean result is
                // returned unchanged.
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

        /// <summary>
        /// To Get Folio And Goal Mapping Details
        /// </summary>
        /// <param name="filterBy"></param>
        /// <returns></returns>
        public DataSet GetDetailData(Object filterBy)
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // filterBy passes through untouched. This class adds no checks of its own, so an
                // empty result is whatever the DAL returns.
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
        /// To Get Folio And Goal Mapping Details
        /// </summary>
        /// <param name="filterBy"></param>
        /// <returns></returns>
        public DataTable GetData(Object filterBy)
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            try
            {
                MFMiscellaneousDAL = CreateDALInstance();
                // Uses the same DAL as GetDetailData but asks for a single DataTable rather than a
                // DataSet.
                return MFMiscellaneousDAL.GetData(filterBy);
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
        /// Delete Folio And Goal Mapping
        /// </summary>
        /// <param name="filterBy"></param>
        /// <returns></returns>
        public bool DeleteMaster(Object filterBy)
        {
            IMiscellaneousDEDAL MFMiscellaneousDAL = null;
            try
            {
                // The explicit cast throws InvalidCastException if the object from the factory
                // does not implement IMiscellaneousDEDAL. Deletion therefore works only with a DAL
                // that supports both interfaces.
                MFMiscellaneousDAL = (IMiscellaneousDEDAL)CreateDALInstance();
                return MFMiscellaneousDAL.DeleteMaster(filterBy);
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
        /// Create a Concrete DAL Objec 
        /// </summary>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL MFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory MFMiscellaneousDALFactory = null;
            try
            {
                MFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // No DAL is cached. Each public call asks the factory again using the stored
                // DataLib.
                MFMiscellaneousDAL = MFMiscellaneousDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.FolioGoalMapping);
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
