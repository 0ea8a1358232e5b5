/*
 * Builds the STP transactions due in a date range and saves posted ones. GetDetailData first loads
 * master rows through the data-access object for TRANSACTIONPOSTINGSTP, then reads FromDate,
 * EndDate and ProgressTask from the same filter, so that filter must be a DBParameters holding all
 * three. It hands the table named stpMasterData, the dates and the progress task to
 * CommonLibBL.GetSTPTranscations and returns that DataSet. SaveData passes a DataSet straight to
 * the data layer.
 */
using System;
using Bralerio.Shared.DataAccess;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared;


namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class STPTransactionPostingBL
    {
        #region Global Variables
        DataLib dataLibrary = null;
        /// <summary>
        /// Set from the filter on each GetDetailData call and keeps the last call's value
        /// afterwards.
        /// </summary>
        ProgressTask progressTask = null;
        #endregion

        #region Constructor

        public STPTransactionPostingBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion

        #region Public Methods


        public DataSet GetDetailData(object filterBy)
        {

            DataSet result = null;
            DataSet detailDataSet = null;
            DataTable masterData = null;
            DataTable detailData = null;
            IMFMiscellaneousDALExtended dalLayObject = null;
            DBParameters dbParameters = null;
            DateTime fromDate = new DateTime(1900, 01, 01);
            DateTime endDate = new DateTime(1900, 01, 01);
            CommonLibBL commonLibrary = null;

            try
            {

                dalLayObject = CreateDALInstance();
                // The database read runs before the cast below, so a filter that is not a
                // DBParameters fails with an InvalidCastException only after the query.
                detailDataSet = dalLayObject.GetDetailData(filterBy);
                dbParameters = (DBParameters)filterBy;
                // The 1900-01-01 starting values are replaced here or the method throws, so they
                // never reach the posting call.
                fromDate = Convert.ToDateTime(dbParameters.Item("FromDate").Value);
                endDate = Convert.ToDateTime(dbParameters.Item("EndDate").Value);
                progressTask = (ProgressTask)dbParameters.Item("ProgressTask").Value;

                // The name lookup yields null when the data set has no table called stpMasterData,
                // which the check below treats the same as an empty table.
                masterData = detailDataSet.Tables["stpMasterData"];
                commonLibrary = new CommonLibBL(dataLibrary);

                // When there are no master rows, this empty DataSet is what the caller gets back,
                // never null.
                result = new DataSet();
                detailData = new DataTable();

                if (masterData != null && masterData.Rows.Count > 0)
                {
                    // The DataSet from CommonLibBL replaces the empty one and is returned as is;
                    // the last flag is false here, while the SIP posting class passes true.
                    result = commonLibrary.GetSTPTranscations(
                        MFDEMasters.STP, masterData, fromDate, endDate, progressTask, false);
                    
                }

            }
            catch
            {
                throw;
            }
            finally
            {
                dalLayObject = null;
                commonLibrary = null;
            }

            return result;
        }

        public bool SaveData(DataSet detailData)
        {
            IMFMiscellaneousDALExtended dalLayObject = null;
            try
            {
                dalLayObject = CreateDALInstance();
                // The posted DataSet goes to the data layer unchanged and its bool is returned.
                return dalLayObject.SaveData(detailData);

            }
            catch
            {
                throw;
            }
            finally
            {

                dalLayObject = null;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Function to create the DALextended object
        /// </summary>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended dalLayObject = null;
            MFMiscellaneousDALFactory mfMiscellaneousDALFactory = null;
            try
            {
                mfMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);

                dalLayObject = mfMiscellaneousDALFactory.
                     GetMFMiscellaneousDALExtended(MFMiscellaneous.TRANSACTIONPOSTINGSTP);
            }
            catch
            {
                throw;
            }
            finally
            {
                mfMiscellaneousDALFactory = null;
            }

            return dalLayObject;
        }


        #endregion
    }
}
