/*
 * Builds a NAV comparison grid from data returned by an MI miscellaneous DAL: one row per distinct
 * NAV date and one column per fund, with each cell holding that fund's NAV on that date.
 * GetDetailData first calls CreateDALInstance, which fills the cached DAL field once per instance
 * using the DataLib passed to the constructor. It then pivots the DAL's NAVComparisonData table
 * and, unless the INCLUDEHOLIDAY parameter is true, drops weekend dates and dates listed in its
 * HolidayData table. Framework exceptions are wrapped in the application exception type, and
 * application exceptions are rethrown.
 */
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{

    //Referenced Namespace
    using System;
    using System.Data;

    using Bralerio.Shared.DataAccess;
    using Bralerio.Shared.VMGold.MF;

    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Form/User Control:	- NAVComparisonBL component.

    // Purpose		:	    - Fetch the NAV comparison report data.

    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public class NAVComparisonBLMI
    {
        //Declaration Section
        private IMIMiscellaneousDALMI iMIMiscellaneousDAL = null;
        /// <summary>
        /// Stored as given and handed to the DAL factory in CreateDALInstance.
        /// </summary>
        private DataLib dataLibrary = null;

        public NAVComparisonBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }


        /// <summary>
        /// filterBy must be a Bralerio.Shared.DBParameters with an INCLUDEHOLIDAY item, because it
        /// is cast to that type after the pivot. Any other type raises InvalidCastException, which
        /// the SystemException handler wraps. The result is a new DataSet named
        /// NAVComparisonDataset that holds one table named NAVComparisonData.
        /// </summary>
        public DataSet GetDetailData(object filterBy)
        {
            DataSet navDataSet = null;
            DataSet returnSet = new DataSet("NAVComparisonDataset");
            try
            {

                CreateDALInstance();
                navDataSet = iMIMiscellaneousDAL.GetDetailData(filterBy);



                // In the pivot schema NAVDate is kept as formatted text, and each distinct
                // FundName adds a double column in first-seen order. Contains skips repeats, so a
                // fund listed on many dates still gets one column.
                DataTable navComparisonTable = new DataTable();
                navComparisonTable.Columns.Add("NAVDate", typeof(string));
                foreach (DataRow navRow in navDataSet.Tables["NAVComparisonData"].Rows)
                {
                    if (!navComparisonTable.Columns.Contains(navRow["FundName"].ToString()))
                    {
                        navComparisonTable.Columns.Add(navRow["FundName"].ToString(), typeof(double));
                    }

                }
                DataRow navComparisonRow = null;



                // For example, source rows (day 1, A, 10), (day 1, B, 20) and (day 2, A, 11) give
                // two rows: day 1 with A=10 and B=20, and day 2 with A=11 and B left DBNull
                // because no source row matched.
                foreach (DataRow navRow in navDataSet.Tables["NAVComparisonData"].Rows)
                {
                    // A date becomes a row only the first time it is seen, and its later source
                    // rows are skipped here, since the whole row is filled at once from the source
                    // table below.
                    if (navComparisonTable.Select("NAVDate = '" + Convert.ToDateTime(navRow["NAVDate"]).ToString("dd/MMM/yyyy") + "'").Length == 0)
                    {

                        navComparisonRow = navComparisonTable.NewRow();
                        navComparisonRow["NAVDate"] = Convert.ToDateTime(navRow["NAVDate"]).ToString("dd/MMM/yyyy");

                        foreach (DataColumn fundColumn in navComparisonTable.Columns)
                        {
                            if (fundColumn.Caption != "NAVDate")
                            {
                                // Single quotes in fund names are doubled so the Select filter
                                // expression stays valid. When several source rows match, only the
                                // first one's NAV is used, and its string form is converted to the
                                // double column type on assignment.
                                if (navDataSet.Tables["NAVComparisonData"].Select("NAVDate = '" + navComparisonRow["NAVDate"] + "' AND FundName = '" + fundColumn.Caption.Replace("'", "''") + "'").Length != 0)
                                    navComparisonRow[fundColumn.Caption] = navDataSet.Tables["NAVComparisonData"].Select("NAVDate = '" + navComparisonRow["NAVDate"] + "' AND FundName = '" + fundColumn.Caption.Replace("'", "''") + "'")[0]["NAV"].ToString();

                            }
                        }


                        navComparisonTable.Rows.Add(navComparisonRow);
                    }


                }
                DataTable tempTable = null;
                // When INCLUDEHOLIDAY is false, Clone copies only the schema and rows are imported
                // one by one, skipping Saturdays, Sundays and holidays. Otherwise Copy takes the
                // schema and all rows.
                if (!Convert.ToBoolean(((Bralerio.Shared.DBParameters)filterBy).Item("INCLUDEHOLIDAY").Value))
                {
                    tempTable = navComparisonTable.Clone();
                    foreach (DataRow tempRow in navComparisonTable.Rows)
                    {
                        if (Convert.ToDateTime(tempRow["NAVDate"]).DayOfWeek == DayOfWeek.Saturday || Convert.ToDateTime(tempRow["NAVDate"]).DayOfWeek == DayOfWeek.Sunday)
                        {
                            continue;
                        }

                        // The formatted NAVDate string is used as the HoliDate literal in the
                        // filter, and any matching holiday row excludes the date.
                        if (navDataSet.Tables["HolidayData"].Select("HoliDate = '" + tempRow["NAVDate"] + "'").Length != 0)
                        {
                            continue;
                        }

                        tempTable.ImportRow(tempRow);
                    }
                }
                else
                {
                    tempTable = navComparisonTable.Copy();
                }


                // Renamed so callers find the result under the same table name the DAL used for
                // the source data.
                tempTable.TableName = "NAVComparisonData";
                returnSet.Tables.Add(tempTable);
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                throw ex;
            }
            catch (SystemException ex)
            {
                // Framework errors are wrapped with the method name, including a missing table or
                // column or a bad cast of filterBy. Application exceptions are rethrown by the
                // catch above.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.NAVComparisonBL.GetDetailData()" + ex.Message, ex);
            }
            finally
            {
                navDataSet = null;
            }

            return returnSet;
        }

        ///	<summary>
        ///	This is a method CreateDALInstance, for Creating DAL Instance.
        ///	</summary>
        ///	<param name="None">This Method accepts No Parameter.</param> 
        ///	<return>It returns None.</return>
        private void CreateDALInstance()
        {
            try
            {
                // The DAL is built once per instance with the NAVComparisonReport selector and
                // reused on later calls.
                if (iMIMiscellaneousDAL == null)
                    iMIMiscellaneousDAL = Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF.MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.NAVComparisonReport);
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                throw ex;
            }
            catch (SystemException ex)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.NAVComparisonBL.CreateDALInstance()" + ex.Message, ex);
            }
        }
    }
}
