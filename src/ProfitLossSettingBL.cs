using System;
using Bralerio.Shared.DataAccess;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    //*************************************************************************
    // Description	 : This file deals with all the task related to the ProfitLossSettingBL in VmGold.
    //*************************************************************************
    public class ProfitLossSettingBL
    {
        DataLib dataLibrary = null;
        #region Public Methods
           /// <summary>
            /// Constructor
            /// </summary>
        public ProfitLossSettingBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// This function is used to fetch the data
        /// </summary>
        /// <param name="filterBy"> represents the values supplied by the user on the UI
        /// filterBy.Key= represents the filterby criteria on the UI</param>
        /// <returns>returns Data set based on the filter conditions</returns>
        public DataSet GetDetailData( Object filterBy )
        {
            
            DataSet ds = null;
            ProfitLossSetting profitLossSetting = null;
            try
            {
                
                profitLossSetting = new ProfitLossSetting(dataLibrary);
                ds = profitLossSetting.GetDetailData(filterBy);
                

            }
            catch
            {
                throw;
            }
            finally
            {
                profitLossSetting = null;
               
            }
            return ds;
        }

        /// <summary>
        /// This function is used to save the profit loss settings
        /// </summary>
        /// <param name="masterTable"> represents the data to be saved</param>
        /// <returns>returns true on sucess</returns>
        public bool SaveData(DataSet masterTable)
        {
            ProfitLossSetting profitLossSetting = null;
            try
            {
                profitLossSetting = new ProfitLossSetting( dataLibrary );
                return profitLossSetting.SaveData( masterTable );
            }
            catch
            {
                throw;
            }
            finally
            {
                profitLossSetting = null;
            }
        }
        #endregion
    }

}
