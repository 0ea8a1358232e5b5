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
    // Description	 : This file deals with all the task related to the ProfitLossSetting in VmGold.
    //*************************************************************************
    internal class ProfitLossSetting
    {
        DataLib dataLibrary = null;
        
        /// <summary>
            /// Constructor
            /// </summary>
        internal ProfitLossSetting(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// This function is used to fetch the data
        /// </summary>
        /// <param name="filterBy"> represents the values supplied by the user on the UI
        /// filterBy.Key= represents the filterby criteria on the UI</param>
        /// <returns>returns Data set based on the filter conditions</returns>
        internal DataSet GetDetailData( Object filterBy )
        {
            IMFMiscellaneousDALExtended imfMiscDALExt = null;
            DataSet ds = null;
            int fundId = 0;
            int grouId = 0;
            string strLastPurcDate = "";
            decimal amount = 0;
            decimal units = 0;
            DBParameters dbParameters = null;
            DataTable dTable = null;
            bool useFIFOCost = false;
            string[] filterBySplit = null;
            object strfilterBy = null;
            CommonLibBL commonLibrary = null;
            try
            {
                // A new DAL instance is created on every call; none is cached.
                imfMiscDALExt = CreateDALInstance();
                dbParameters = new DBParameters();

                //Split the string into Where value and the FIFO average cost flag
                filterBySplit = filterBy.ToString().Split('~');
                // The part before the first '~' is the filter sent to the DAL. The optional second
                // part must parse as a boolean (for example "true"), or Convert.ToBoolean throws.
                strfilterBy = filterBySplit[0];
                if (filterBySplit.Length > 1)
                {
                    useFIFOCost = Convert.ToBoolean(filterBySplit[1]);
                }
             
                
                //Get Data
                ds = imfMiscDALExt.GetDetailData(strfilterBy);
                // Table 1 of the returned set holds the rows whose LastPrice and AvgCost are
                // filled in here. The DataSet is returned with these edits made in place.
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    fundId = Convert.ToInt32(dr["fundId"]);
                    grouId = Convert.ToInt32(dr["grouId"]);
                    // LastPurcDate must be non-null, because Convert.ToDateTime on DBNull throws.
                    // It is passed on as an international date string.
                    strLastPurcDate = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(dr["LastPurcDate"]));

                    //Filling DB Parameters
                    dbParameters.Add( new DBParameter("fundId", fundId));
                    dbParameters.Add( new DBParameter("grouId", grouId));
                    dbParameters.Add( new DBParameter("tranDate", strLastPurcDate));
                    // One price lookup runs per row, using fund, group and last purchase date. The
                    // same DBParameters object is reused, so it must be cleared after each row.
                    dTable = imfMiscDALExt.GetData(dbParameters);

                    //Calculate Last Price
                    if (dTable.Rows.Count != 0)
                    {
                        dr["LastPrice"] = dTable.Rows[0]["LastPrice"];
                    }
                    else
                    {
                        // When no price exists for that date, LastPrice is written as 0 rather
                        // than left null.
                        dr["LastPrice"] = 0;
                    }
                    
                    //Calculate Total investent
                    if (dr["TotalInvestment"] != DBNull.Value)
                    {
                        amount = Convert.ToDecimal(dr["TotalInvestment"]); 
                    }
                    else
                    {
                        amount = 0;
                    }
                    
                    if (dr["Units"] != DBNull.Value)
                    {
                        units = Convert.ToDecimal(dr["Units"]);
                    }
                    else
                    {
                        units = 0;
                    }

                    //Calculate Average Cost
                    if (useFIFOCost)
                    {
                        commonLibrary = new CommonLibBL(dataLibrary);
                        dr["AvgCost"] = Math.Round(commonLibrary.GetAVGCost(
                            Convert.ToInt32(dr["FoliID"])
                            , Convert.ToInt32(dr["FundID"])
                            , Convert.ToDateTime(dr["LastPurcDate"])), 2);
                    }
                    else
                    {
                        // Zero or null units give an average cost of 0, which avoids a division by
                        // zero.
                        dr["AvgCost"] = units != 0 ? Math.Round(amount / units, 2) : 0;
                    }
                    // Without this clear, the next row would add duplicate fundId, grouId and
                    // tranDate parameters.
                    dbParameters.Clear();
                }
                
                

            }
            catch
            {
                throw;
            }
            finally
            {
                imfMiscDALExt = null;
                dbParameters = null;
            }
            return ds;
        }
         /// <summary>
        /// This function is used to save the profit loss settings
        /// </summary>
        /// <param name="masterTable"> represents the data to be saved</param>
        /// <returns>returns true on sucess</returns>
        internal bool SaveData(DataSet masterTable)
        {
            IMFMiscellaneousDALExtended imfMiscDALExt = null;
            try
            {
                imfMiscDALExt = CreateDALInstance();
                return imfMiscDALExt.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                imfMiscDALExt = null;
            }
        }
        
        /// <summary>
        /// This function is used to create DAl instance
        /// </summary>
        /// <returns>IMFMiscellaneousDALExtended</returns>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended imfMiscDALExt = null;
            MFMiscellaneousDALFactory mfMiscDALFactory=null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory( dataLibrary );
                imfMiscDALExt = mfMiscDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.PROFITLOSSSETTING);
            }
            catch
            {
                throw;
            }
            finally
            {
                mfMiscDALFactory = null;
            }
            return imfMiscDALExt;
        }
    }   
}
