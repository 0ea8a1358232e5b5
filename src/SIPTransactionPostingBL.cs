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
	/// <summary>
	/// Summary description for SIPTransactionPosting.
	/// </summary>
	public class SIPTransactionPostingBL
    {
        #region Global Variables
		DataLib dataLibrary = null;
        ProgressTask progressTask = null;
        #endregion

        #region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public SIPTransactionPostingBL( DataLib dataLib )
		{
			dataLibrary = dataLib;
		}

        #endregion

        #region Public Methods

 
		/// <summary>
		/// This function is used to fetch the data
		/// </summary>
        /// <param name="filterBy"> represents the values supplied by the user on the UI
        /// filterBy.Key= represents the filterby criteria on the UI</param>
		/// <returns>returns Data set based on the filter conditions</returns>
		public DataSet GetDetailData( object filterBy )
		{
			
			DataSet result = null;
			DataSet detailDataSet = null;
			DataTable masterData = null;
			DataTable detailData = null;
			IMFMiscellaneousDALExtended dalLayObject = null;
			DBParameters dbParameters = null;
			DateTime fromDate = new DateTime( 1900, 01, 01 );
			DateTime endDate = new DateTime( 1900, 01, 01 );
            CommonLibBL commonLibrary = null;

			try
			{

				dalLayObject = CreateDALInstance();
                detailDataSet = dalLayObject.GetDetailData(filterBy);
                dbParameters = (DBParameters)filterBy;
                fromDate = Convert.ToDateTime(dbParameters.Item("FromDate").Value);
                endDate = Convert.ToDateTime(dbParameters.Item("EndDate").Value);
                // Kept in a field, so the last call's ProgressTask stays referenced by this
                // object.
                progressTask = (ProgressTask)dbParameters.Item("ProgressTask").Value;

				// The master table is looked up by the name "SIPMasterData". If it is missing or
				// empty, the result still holds one empty table.
				masterData = detailDataSet.Tables[ "SIPMasterData" ];
				commonLibrary = new CommonLibBL( dataLibrary );

				result = new DataSet();
				detailData = new DataTable();
				
				if( masterData != null && masterData.Rows.Count > 0 )
				{
                    
                    //The ShowTranscAndMaster is used to indicate who is call this method
                    //"Transaction posting" or "Report".
                    detailData = commonLibrary.GetSIPTranscations(
                        MFDEMasters.SIP, masterData, fromDate, endDate, progressTask, true);

					
				}

				// The result always contains exactly one table.
				result.Tables.Add( detailData );
			}
			catch
			{
				throw;
			}
			finally
			{
				dalLayObject=null;
                commonLibrary = null;
            }

			return result;
		}
    
        /// <summary>
        /// This function is used to Save the data
        /// </summary>
        /// <param name="detailData"> represents the data to save</param>
        /// <returns>returns true on success.</returns>
		public bool SaveData( DataSet detailData )
		{
			IMFMiscellaneousDALExtended dalLayObject = null;
			try
			{
				dalLayObject = CreateDALInstance();
				return dalLayObject.SaveData( detailData );

			}
			catch
			{
				throw;
			}
			finally
			{
				
				dalLayObject=null;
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
                     GetMFMiscellaneousDALExtended(MFMiscellaneous.TRANSACTIONPOSTINGSIP);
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
