/*
 * Posts dividend transactions for mutual fund folios. GetDetailData loads dividend rows and fills
 * in missing ex-dividend NAV and date from the NAV on the next working day. SaveData reduces
 * FolioCBUnitsData to one entry per FoliID and asks CommonLibBL.CalculateFIFO for each folio's
 * lots. SalesChanDiviOpti then turns those lots into priced transaction rows, which go to the
 * Dividend DAL one folio at a time. Each lot's DiviOpti decides its handling (1 payout, 2 or 4
 * growth, 3 sweep, per the code's own labels). Lots that share a key are merged before amount and
 * units are worked out from the dividend's per-unit amount. Every step reads the dividend's
 * attributes from row 0 of the selected dividend table.
 */
using System;
using System.Data;
using System.Data.Common;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Internal worker behind DividendTransactionsPostingBL. It keeps only the DataLib and builds
    /// CommonLibBL, NextExecutionDate and DAL objects inside each call, so no state carries over
    /// from one call to the next.
    /// </summary>
    internal class DividendTransactionsPosting
    {
        #region Declaration Section
        DataLib dataLibrary = null;

        #endregion

        #region Constructor
        /// <summary>
        /// This DataLib is handed to every CommonLibBL, NextExecutionDate and DAL factory the class
        /// creates.
        /// </summary>
        internal DividendTransactionsPosting(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the DAL's detail DataSet with its DividendData table edited in place. For each
        /// row, the date to look up is the record date plus one day, moved by
        /// NextExecutionDate.CheckDate using the holiday table. The NAV found for that date fills
        /// the ex-dividend cells. A DataSet without a DividendData table makes the row loop throw
        /// on a null table.
        /// </summary>
        public DataSet GetDetailData(Object filterBy)
        {
            DataSet detailData = null;
            DataTable dividendsData = null;
            // 1900-01-01 stands for "no date yet" and is tested against below.
            DateTime recordDate = new DateTime(1900, 01, 01);
            DateTime nextNAVDate = new DateTime(1900, 01, 01);
            DateTime exDividendDate = new DateTime(1900, 01, 01);
            DateTime navDate = new DateTime(1900, 01, 01);
            DataTable HolidayData = null;
            DataTable NAVData = null;
            CommonLibBL CommonLibBL = null;
            NextExecutionDate NextExecutionDate = null;
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            int fundId = 0;
            // Cleared for each row, so a row whose NAV lookup finds nothing stays blank.
            double nav = 0.0;
            try
            {
                HolidayData = new DataTable();
                CommonLibBL = new CommonLibBL(dataLibrary);
                NextExecutionDate = new NextExecutionDate(dataLibrary);
                // Holidays are read once here and reused for every row's date check.
                HolidayData = CommonLibBL.GetHoliday();
                MFMiscellaneousDAL = CreateDALInstance();
                detailData = MFMiscellaneousDAL.GetDetailData(filterBy);
                dividendsData = detailData.Tables["DividendData"];
                // Rows are updated in place, so the caller receives the same DataSet the DAL
                // returned, with its edits.
                foreach (DataRow dr in dividendsData.Rows)
                {
                    recordDate = Convert.ToDateTime(dr["RECORD DATE"]);
                    fundId = Convert.ToInt32(dr["FundID"]);
                    nextNAVDate = recordDate.AddDays(1); //assuming next day will be exdividend date unless otherwise
                   
                    // Sunday is not considered as Holiday in the Client Database.
                    nextNAVDate = NextExecutionDate.CheckDate(nextNAVDate, fundId, HolidayData, true);
                    // An empty or null result leaves nav at 0 and the sentinel date, so the row is
                    // left as it was.
                    NAVData = CommonLibBL.GetNextDayNAV(fundId, nextNAVDate);
                    // The sentinel ex-dividend date is restored for each row along with nav, so a
                    // date found for the previous row never leaks into this one.
                    nav = 0.0; exDividendDate = new DateTime(1900, 01, 01);
                    if (NAVData != null && NAVData.Rows.Count > 0)
                    {
                        nav = Convert.ToDouble(DBLibrary.IsNull(NAVData.Rows[0]["NAV"], typeof(decimal), 0));
                        // A null NAVDate gives the 1900 sentinel, which fails the check below.
                        exDividendDate = Convert.ToDateTime(DBLibrary.IsNull(NAVData.Rows[0]["NAVDate"], typeof(DateTime), new DateTime(1900, 01, 01)));
                    }
                    // Both a nonzero NAV and a real NAV date are needed before anything is
                    // written. A zero NAV with a valid date writes nothing.
                    if (nav != 0 && exDividendDate != new DateTime(1900, 01, 01))
                    {
                        // Only DBNull cells are filled, so a value the DAL already returned is
                        // never overwritten. The two cells are checked separately, so one can be
                        // filled while the other keeps its value.
                        if (dr["Ex-Div. NAV"] == System.DBNull.Value)
                            dr["Ex-Div. NAV"] = nav;
                        if (dr["Ex-Div. NAV Date"] == System.DBNull.Value)
                            dr["Ex-Div. NAV Date"] = exDividendDate;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                CommonLibBL = null;
                NextExecutionDate = null;
                MFMiscellaneousDAL = null;
            }
            return detailData;
        }

        /// <summary>
        /// Posts the dividend in row 0 of SelectedDividendData to each distinct folio in
        /// FolioCBUnitsData. Returns true if at least one folio produced transaction rows that
        /// reached the DAL's SaveData. False means no folio had FIFO lots that yielded rows. Both
        /// tables must be present in detailData, and SelectedDividendData needs a row whenever any
        /// folio is listed.
        /// </summary>
        public bool SaveData(DataSet detailData)
        {
            DataTable FIFOInwardData = null;
            DataTable SettledUnitsFolio = null;
            DataTable SalesChanData = null;
            DataTable TransactionDetailView = null;
            DataTable SelectedDividends = null;
            DataTable FolioCBUnitsData = null;
            DataView CBUnitView = null;
            Boolean returnValue = false;
            DataRow drDiviInfo = null;
            DateTime TransactionDate = new DateTime(1900, 01, 01);
            CommonLibBL CommonLibBL = null;
            int FundID = 0;
            int FoliID = 0;
            int PrevFoliID = 0;
            int FundClasID = 0;
            int FundCateID = 0;
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            decimal Amount;
            Amount = 0;

            byte IsCorp = 0;
            try
            {
                CommonLibBL = new CommonLibBL(dataLibrary);
                SelectedDividends = detailData.Tables["SelectedDividendData"];
                FolioCBUnitsData = detailData.Tables["FolioCBUnitsData"];
                TransactionDetailView = new DataTable();
                TransactionDetailView.TableName = "DividendInformation";
                TransactionDetailView.Columns.Add("AlreadyPresent", typeof(int));
                TransactionDetailView.Columns.Add("ReInvestment", typeof(int));
                TransactionDetailView.Columns.Add("Payout", typeof(int));
                TransactionDetailView.Columns.Add("Sweep", typeof(int));
                drDiviInfo = TransactionDetailView.NewRow();
                drDiviInfo["AlreadyPresent"] = 0; drDiviInfo["ReInvestment"] = 0; drDiviInfo["Payout"] = 0; drDiviInfo["Sweep"] = 0;
                TransactionDetailView.Rows.Add(drDiviInfo);
                // The one-row DividendInformation table with all four counters at zero joins
                // detailData only if the set has no table of that name. Otherwise this copy is
                // discarded and the existing table is left untouched.
                if (!detailData.Tables.Contains("DividendInformation"))
                {
                    detailData.Tables.Add(TransactionDetailView);
                }
                // Holds one row per folio: its FoliID, its IsCorp flag, and the Amount that is
                // passed to CalculateFIFO.
                SettledUnitsFolio = new DataTable();
                SettledUnitsFolio.Columns.Add("FoliID", typeof(int));
                SettledUnitsFolio.Columns.Add("IsCorp", typeof(bool));
                SettledUnitsFolio.Columns.Add("Amount", typeof(decimal));
                CBUnitView = FolioCBUnitsData.DefaultView;
                // Sorting by FoliID puts each folio's rows next to one another, so comparing with
                // the previous FoliID is enough to keep one row per folio. For example, FoliIDs 7,
                // 3, 7 sort to 3, 7, 7 and give two entries, 3 and 7, each taking IsCorp and
                // Amount from the row that comes first in the sorted view.
                CBUnitView.Sort = "FoliID";
                // PrevFoliID starts at 0, so the first sorted row is kept unless its FoliID is 0.
                PrevFoliID = 0;
                for (int i = 0; i < CBUnitView.Count; i++)
                {
                    FoliID = Convert.ToInt32(CBUnitView[i]["FoliID"]);
                    IsCorp = Convert.ToByte(CBUnitView[i]["IsCorp"]);
                    Amount = Convert.ToDecimal(CBUnitView[i]["Amount"]);
                    if (FoliID != PrevFoliID)
                    {
                        // This Statement will ensure not to add duplicate Foliio Number
                        SettledUnitsFolio.Rows.Add(new object[] { FoliID, IsCorp, Amount });
                    }
                    PrevFoliID = FoliID;
                }
                // Each folio is handled on its own. CalculateFIFO returns the folio's lots for the
                // dividend's fund and TranDate, and those lots become at most one saved
                // TransactionDetailData table.
                for (int settledUnits = 0; settledUnits < SettledUnitsFolio.Rows.Count; settledUnits++)
                {
                    // Cleared for each folio, so the null check further down never sees rows left
                    // from the previous folio.
                    SalesChanData = null;
                    FoliID = Convert.ToInt32(SettledUnitsFolio.Rows[settledUnits]["FoliID"]);
                    IsCorp = Convert.ToByte(SettledUnitsFolio.Rows[settledUnits]["IsCorp"]);
                    // Fund, date, class and category come from row 0 of SelectedDividendData on
                    // every pass. Only the folio, IsCorp and Amount change from one folio to the
                    // next.
                    FundID = Convert.ToInt32(SelectedDividends.Rows[0]["FundID"]);
                    Amount = Convert.ToDecimal(SettledUnitsFolio.Rows[settledUnits]["Amount"]);
                    TransactionDate = Convert.ToDateTime(SelectedDividends.Rows[0]["TranDate"]);
                    FundClasID = Convert.ToInt32(SelectedDividends.Rows[0]["FundClasID"]);
                    FundCateID = Convert.ToInt32(SelectedDividends.Rows[0]["FundCateID"]);
                    // FundCateID and the folio's Amount go to CalculateFIFO together with the
                    // folio, the fund and TranDate. The lots it returns carry the DiviOpti, units
                    // and payment details used below.
                    FIFOInwardData = CommonLibBL.CalculateFIFO(FoliID, FundID, TransactionDate, Amount, FundCateID);
                    CreateDALInstance();
                    if (FIFOInwardData.Rows.Count > 0)
                    {                             
                        // A lot with no dividend option gets "2", which SalesChanDiviOpti treats
                        // as growth. Any error while doing this is ignored, and the lots are
                        // passed on as they are.
                        try { 
                            foreach (DataRow dr in FIFOInwardData.Rows)
                            {
                                if (dr["DiviOpti"] == System.DBNull.Value || dr["DiviOpti"].ToString() == "")
                                {
                                    dr["DiviOpti"] = "2";
                                }
                            }
                        }
                        catch
                        {
                            //Do Nothing
                        }
                        // Returns null when no lot qualified for a transaction row.
                        SalesChanData = SalesChanDiviOpti(FIFOInwardData, SelectedDividends, IsCorp);
                        // FundClasID and recordDate are added as extra columns, with recordDate
                        // taking the dividend's TranDate. When SalesChanData is null, the first
                        // Columns.Add throws, the empty catch absorbs it, and the null check below
                        // skips saving for this folio.
                        try
                        {
                            DateTime TranDate=Convert.ToDateTime(SelectedDividends.Rows[0]["TranDate"]);
                            SalesChanData.Columns.Add("FundClasID", typeof(int));
                            SalesChanData.Columns.Add("recordDate", typeof(DateTime));
                            foreach (DataRow dr in SalesChanData.Rows)
                            {
                                dr["FundClasID"] = FundClasID;
                                try
                                {
                                    dr["recordDate"] = TransactionDate;
                                }
                                catch {
               
                                }
                            }
                            // Marks the new rows and the values just set as unchanged before the
                            // table is handed to the DAL.
                            SalesChanData.AcceptChanges();
                        }
                        catch  {
                        
	                    }
                        if (SalesChanData != null)
                        {
                            // The rows reach the DAL as a table named TransactionDetailData inside
                            // detailData.
                            SalesChanData.TableName = "TransactionDetailData";
                            detailData.Tables.Add(SalesChanData);
                            MFMiscellaneousDAL = CreateDALInstance();
                            MFMiscellaneousDAL.SaveData(detailData);
                            // Removing the table after the save is required: a DataSet rejects a
                            // second table with the same name, which the next folio would
                            // otherwise add.
                            detailData.Tables.Remove("TransactionDetailData");
                            // Set once any folio is saved and never reset, so a later folio with
                            // no rows does not turn the result back to false.
                            returnValue = true;
                        }
                    }
                }
                // Runs once after all folios and marks the rows of every table still in detailData
                // as unchanged.
                detailData.AcceptChanges();
            }
            catch
            {
                throw;
            }
            finally
            {
                CommonLibBL = null;
                CBUnitView = null;
                drDiviInfo = null;
            }
            return returnValue;
        }


        /// <summary>
        /// Turns one folio's FIFO lots into priced dividend transaction rows, or returns null when
        /// no lot qualifies. isCorporate chooses between the individual and the corporate per-unit
        /// amount. It works in three passes: build one row per qualifying lot, merge rows that
        /// share a key, then compute Amount and Units for each merged row.
        /// </summary>
        private DataTable SalesChanDiviOpti(DataTable FIFOInwardData, DataTable dividendTransactionData, byte isCorporate)
        {
            int isInward;
            int fundID = 0;
            DataTable FIFOInwardTable = null;
            DataTable ComputeFIFOTable = null;
            DataTable ComputeFIFO = null;
            DataTable HolidayData=null;
            DataRow[] foundRows = null;
            DataRow[] rowFind = null;
            DataRow drSalesChanTable;
            DataRow drSalesChanData = null;
            String filter = "";
            String filter1 = "";
            DateTime navDate, divoptiDate, FundDate, exDividendDate;
            decimal dividendAmount = 0, rsPerUnit,AmountSum;
            decimal Amount;
            Amount = 0;
            double exDividend = 0;
            double sweepNAV=0;
            NextExecutionDate NextExecutionDate = null;
            CommonLibBL CommonLibBL = null;
            
            try
            {
                // Clone copies only the schema, so both work tables start empty with the FIFO
                // columns plus ModiBy and IsInward.
                FIFOInwardTable = FIFOInwardData.Clone();
                ComputeFIFOTable = FIFOInwardData.Clone();
                FIFOInwardTable.Columns.Add("ModiBy", typeof(int));
                FIFOInwardTable.Columns.Add("IsInward", typeof(short));
                ComputeFIFOTable.Columns.Add("ModiBy", typeof(int));
                ComputeFIFOTable.Columns.Add("IsInward", typeof(short));
                // Lots whose DiviOpti is null are never posted.
                foundRows = FIFOInwardData.Select("DiviOpti IS NOT NULL");
                CommonLibBL = new CommonLibBL(dataLibrary);
                HolidayData =CommonLibBL.GetHoliday();
                navDate = Convert.ToDateTime(dividendTransactionData.Rows[0]["TranDate"]);
                fundID = Convert.ToInt32(dividendTransactionData.Rows[0]["FundID"]);
                divoptiDate = Convert.ToDateTime(dividendTransactionData.Rows[0]["TillDate"]);

                sweepNAV = 0;
                NextExecutionDate = new NextExecutionDate(dataLibrary);
                // FundDate is the dividend's TranDate moved by CheckDate to a working day for the
                // fund. Growth and sweep rows are dated on it, and it is also the starting value
                // of exDividendDate.
                FundDate = NextExecutionDate.CheckDate(navDate, fundID, HolidayData, true);
                exDividendDate = FundDate;
                if (foundRows.Length != 0)
                {
                    
                   
                    foreach (DataRow drFIFOInward in foundRows)
                    {
                        sweepNAV = 0;
                        // Each lot starts again from the dividend's ExNAV. The option branches
                        // below then replace that price or skip the lot with continue.
                        exDividend = Convert.ToDouble(dividendTransactionData.Rows[0]["ExNAV"]);
                        // Taken before this pass rewrites option 4 to 2. Because 2 and 4 both give
                        // 0, the rewrite does not change the result.
                        isInward = IsInward(drFIFOInward);
                        //Sweep
                        if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 3)
                        {
                            // A sweep is priced at the sweep-to fund's NAV. A zero NAV skips the
                            // lot.
                            sweepNAV=CommonLibBL.GetNAV(System.Convert.ToInt32(drFIFOInward["SweeFundID"]), FundDate, 0);
                            if (sweepNAV == 0)
                            {
                                exDividend = 0;
                                continue;
                            }
                            else
                            {
                                exDividend = sweepNAV;
                            }
                        }
                        //Pay Out
                        else if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 1)
                        {
                            // Without an ExDiviDate, the payout date is the day after TranDate,
                            // moved to a working day. Otherwise ExDiviDate is used as given.
                            if (dividendTransactionData.Rows[0]["ExDiviDate"] == System.DBNull.Value)
                            {
                                exDividendDate = navDate.AddDays(1);
                                //Sunday is not considered as Holiday in the Client Database.
                                exDividendDate = NextExecutionDate.CheckDate(exDividendDate, fundID, HolidayData, true);
                            }
                            else
                                exDividendDate = Convert.ToDateTime(dividendTransactionData.Rows[0]["ExDiviDate"]);
                                // This check sits outside the else, so any payout dated after
                                // today is skipped, however its date was found.
                                if (exDividendDate > System.DateTime.Today)
                                {
                                       continue;
                                }
                        }
                        // Growth and Blank
                        if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 2 || System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 4)
                        {
                            // Option 4 is rewritten to 2 on the lot itself, so every later test in
                            // this pass handles it exactly as growth, with no price.
                            drFIFOInward["DiviOpti"] = 2;
                            drFIFOInward["NettNAV"] = 0;
                            exDividend = 0;
                            // Growth lots are skipped while FundDate is still in the future.
                            if (FundDate > System.DateTime.Today)
                            {
                                continue;
                            }
                        }
                        // A row is built when a price is known, or for growth, which carries no
                        // price. A payout whose ExNAV is 0 fails both tests and is dropped.
                        if (exDividend != 0 || (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 2 && exDividend == 0))
                        {                           
                                drSalesChanData = ComputeFIFOTable.NewRow();
                                drSalesChanData["AMCID"] = dividendTransactionData.Rows[0]["AMCID"];
                                drSalesChanData["FoliID"] = drFIFOInward["FoliID"];
                                // Growth and sweep rows are dated FundDate. Only payouts use
                                // exDividendDate.
                                if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 2)
                                {
                                    drSalesChanData["TranDate"] = FundDate;
                                }
                                else
                                    drSalesChanData["TranDate"] = System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 3 ? FundDate : exDividendDate;
                                // Units are copied raw from the lot; the merge pass sums them per
                                // group and the pricing pass replaces them.
                                drSalesChanData["Units"] = drFIFOInward["Units"];
                                drSalesChanData["DistID"] = drFIFOInward["DistID"];
                                drSalesChanData["SaleChanId"] = drFIFOInward["SaleChanId"];
                                drSalesChanData["BranID"] = drFIFOInward["BranID"];
                                drSalesChanData["BrokFrom"] = drFIFOInward["BrokFrom"];
                                drSalesChanData["BrokFromId"] = drFIFOInward["BrokFromId"];

                                // This condition reduces to option 2, 3 or 4, so sweep rows are
                                // written with DiviOpti 2 and payout rows with 1.
                                if (!((System.Convert.ToInt16(drFIFOInward["DiviOpti"]) != 4) && (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) != 2)) || System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 3)
                                {
                                    drSalesChanData["DiviOpti"] = 2;
                                }
                                else
                                    if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 1)
                                    {
                                        drSalesChanData["DiviOpti"] = 1;
                                    }
                                // Transaction type by option: 1 gives 4, 2 or 4 gives 11, and 3
                                // gives 15. The pricing pass zeroes Units for type 11.
                                if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 1)
                                {
                                    drSalesChanData["TranTypeID"] = 4;
                                }
                                else if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 2 || System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 4)
                                {
                                    drSalesChanData["TranTypeID"] = 11;
                                }
                                else if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 3)
                                {
                                    drSalesChanData["TranTypeID"] = 15;
                                }
                                // A sweep is booked in the sweep-to fund. Every other option stays
                                // in the dividend's fund.
                                drSalesChanData["FundID"] = System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 3 ? drFIFOInward["SweeFundID"] : dividendTransactionData.Rows[0]["FundID"];
                                // This Amount is only a placeholder; the pricing pass overwrites
                                // it for every merged row.
                                drSalesChanData["Amount"] = drFIFOInward["Amount"];
                                if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 2 || System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 4)
                                {
                                    drSalesChanData["NettNAV"] = 0;
                                }
                                else if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 3)
                                {
                                    drSalesChanData["NettNAV"] = sweepNAV;
                                }
                                else if (System.Convert.ToInt16(drFIFOInward["DiviOpti"]) == 1)
                                {
                                    // exDividend is reset for each lot, so a payout is priced at
                                    // the dividend's ex-dividend NAV.
                                    drSalesChanData["NettNAV"] = exDividend;
                                }
                                drSalesChanData["PaymMode"] = drFIFOInward["PaymMode"];
                                drSalesChanData["LockInUnit"] = drFIFOInward["LockInUnit"];
                                drSalesChanData["LockInPeri"] = drFIFOInward["LockInPeri"];
                                drSalesChanData["WithAvaiDate"] = drFIFOInward["WithAvaiDate"];
                                drSalesChanData["Remarks"] = "Automatically created by Dividend Posting.";
                                drSalesChanData["ApplNumb"] = drFIFOInward["ApplNumb"];
                                drSalesChanData["DiviRemiBy"] = drFIFOInward["DiviRemiBy"];
                                drSalesChanData["PaymBankName"] = drFIFOInward["PaymBankName"];
                                drSalesChanData["PaymBankBran"] = drFIFOInward["PaymBankBran"];
                                drSalesChanData["MICRNumb"] = drFIFOInward["MICRNumb"];
                                drSalesChanData["PaymBankAccoNumb"] = drFIFOInward["PaymBankAccoNumb"];
                                drSalesChanData["CheqNumb"] = drFIFOInward["CheqNumb"];
                                // CheqDate and SweeFundID are cleared rather than copied from the
                                // lot. Every row is stamped with EntrMode 3, STT 0 and the
                                // dividend's ModiBy.
                                drSalesChanData["CheqDate"] = System.DBNull.Value;
                                drSalesChanData["SweeFundID"] = System.DBNull.Value;
                                drSalesChanData["EntrMode"] = 3;
                                drSalesChanData["ModiBy"] = dividendTransactionData.Rows[0]["ModiBy"];
                                drSalesChanData["STT"] = 0;
                                drSalesChanData["IsInward"] = isInward;
                                ComputeFIFOTable.Rows.Add(drSalesChanData);
                            
                        }
                    }

                    // Merge pass. Rows that share FoliID, FundID, DistID, SaleChanID and
                    // TranTypeID collapse into one row whose Units is the group total. ComputeFIFO
                    // is a copy to walk through, ComputeFIFOTable stays the source for the sums,
                    // and FIFOInwardTable is emptied to receive one row per group.
                    if (ComputeFIFOTable.Rows.Count > 0)
                    {
                        ComputeFIFO = ComputeFIFOTable.Copy();
                        FIFOInwardTable = ComputeFIFOTable.Clone();

                        foreach (DataRow drComputeFIFO in ComputeFIFO.Rows)
                        {
                            // ToString gives an empty string for DBNull. Such a value needs IS
                            // NULL, because an equality test in a DataTable filter never matches a
                            // null.
                            if (drComputeFIFO["FoliID"].ToString() == "")
                            {
                                filter = "FoliID IS NULL";
                            }
                            else
                            {
                                filter = "FoliID = " + drComputeFIFO["FoliID"].ToString();
                            }
                            if (drComputeFIFO["FundID"].ToString() == "")
                            {
                                filter += " AND FundID IS NULL";
                            }
                            else
                            {
                                filter += " AND FundID = " + drComputeFIFO["FundID"].ToString();
                            }
                            if (drComputeFIFO["DistID"].ToString() == "")
                            {
                                filter += " AND DistID IS NULL";
                            }
                            else
                            {
                                filter += " AND DistID = " + drComputeFIFO["DistID"].ToString();
                            }
                            if (drComputeFIFO["SaleChanID"].ToString() == "")
                            {
                                filter += " AND SaleChanID IS NULL";
                            }
                            else
                            {
                                filter += " AND SaleChanID = " + drComputeFIFO["SaleChanID"].ToString();
                            }
                            if (drComputeFIFO["TranTypeID"].ToString() == "")
                            {
                                filter += " AND TranTypeID IS NULL";
                            }
                            else
                            {
                                filter += " AND TranTypeID = " + drComputeFIFO["TranTypeID"].ToString();
                            }
                            // Sums Units over the unmerged rows of the group, and the current row
                            // always matches itself. For example, two lots of 10.5 and 4.25 units
                            // with the same key both get 14.75.
                            Amount = Convert.ToDecimal(ComputeFIFOTable.Compute("SUM(Units)", filter));
                            drComputeFIFO["Units"] = Amount;
                        }                        
                        // Second walk: the first row of each group is copied into FIFOInwardTable,
                        // and later rows of the group find it there and are skipped. So TranDate,
                        // NettNAV, DiviOpti and the payment fields all come from the group's first
                        // row.
                        foreach (DataRow drComputeFIFO in ComputeFIFO.Rows)
                        {
                            if (drComputeFIFO["FoliID"].ToString() == "")
                            {
                                filter1 = "FoliID IS NULL";
                            }
                            else
                            {
                                filter1 = "FoliID = " + drComputeFIFO["FoliID"].ToString();
                            }
                            if (drComputeFIFO["FundID"].ToString() == "")
                            {
                                filter1 += " AND FundID IS NULL";
                            }
                            else
                            {
                                filter1 += " AND FundID = " + drComputeFIFO["FundID"].ToString();
                            }
                            if (drComputeFIFO["DistID"].ToString() == "")
                            {
                                filter1 += " AND DistID IS NULL";
                            }
                            else
                            {
                                filter1 += " AND DistID = " + drComputeFIFO["DistID"].ToString();
                            }
                            if (drComputeFIFO["SaleChanID"].ToString() == "")
                            {
                                filter1 += " AND SaleChanID IS NULL";
                            }
                            else
                            {
                                filter1 += " AND SaleChanID = " + drComputeFIFO["SaleChanID"].ToString();
                            }
                            if (drComputeFIFO["TranTypeID"].ToString() == "")
                            {
                                filter1 += " AND TranTypeID IS NULL";
                            }
                            else
                            {
                                filter1 += " AND TranTypeID = " + drComputeFIFO["TranTypeID"].ToString();
                            }
                            // The filter is rebuilt from the same five keys, so a match here means
                            // this group already has its row.
                            rowFind = FIFOInwardTable.Select(filter1);
                            if (rowFind.Length == 0)
                            {
                                drSalesChanTable = FIFOInwardTable.NewRow();
                                drSalesChanTable["AMCID"] = drComputeFIFO["AMCID"];
                                drSalesChanTable["FoliID"] = drComputeFIFO["FoliID"];
                                drSalesChanTable["TranDate"] = drComputeFIFO["TranDate"];
                                drSalesChanTable["Units"] = drComputeFIFO["Units"];
                                drSalesChanTable["DistID"] = drComputeFIFO["DistID"];
                                drSalesChanTable["SaleChanId"] = drComputeFIFO["SaleChanId"];
                                drSalesChanTable["BranID"] = drComputeFIFO["BranID"];
                                drSalesChanTable["BrokFrom"] = drComputeFIFO["BrokFrom"];
                                drSalesChanTable["BrokFromId"] = drComputeFIFO["BrokFromId"];
                                drSalesChanTable["TranTypeID"] = drComputeFIFO["TranTypeID"];
                                drSalesChanTable["FundID"] = drComputeFIFO["FundID"];
                                drSalesChanTable["Amount"] = drComputeFIFO["Amount"];
                                drSalesChanTable["NettNAV"] = drComputeFIFO["NettNAV"];
                                drSalesChanTable["PaymMode"] = drComputeFIFO["PaymMode"];
                                drSalesChanTable["LockInUnit"] = drComputeFIFO["LockInUnit"];
                                drSalesChanTable["LockInPeri"] = drComputeFIFO["LockInPeri"];
                                drSalesChanTable["WithAvaiDate"] = drComputeFIFO["WithAvaiDate"];
                                drSalesChanTable["Remarks"] = drComputeFIFO["Remarks"];
                                drSalesChanTable["DiviOpti"] = drComputeFIFO["DiviOpti"];
                                drSalesChanTable["ApplNumb"] = drComputeFIFO["ApplNumb"];
                                drSalesChanTable["DiviRemiBy"] = drComputeFIFO["DiviRemiBy"];
                                drSalesChanTable["PaymBankName"] = drComputeFIFO["PaymBankName"];
                                drSalesChanTable["PaymBankBran"] = drComputeFIFO["PaymBankBran"];
                                drSalesChanTable["MICRNumb"] = drComputeFIFO["MICRNumb"];
                                drSalesChanTable["PaymBankAccoNumb"] = drComputeFIFO["PaymBankAccoNumb"];
                                drSalesChanTable["CheqNumb"] = drComputeFIFO["CheqNumb"];
                                drSalesChanTable["CheqDate"] = drComputeFIFO["CheqDate"];
                                drSalesChanTable["SweeFundID"] = drComputeFIFO["SweeFundID"];
                                drSalesChanTable["EntrMode"] = drComputeFIFO["EntrMode"];
                                drSalesChanTable["ModiBy"] = drComputeFIFO["ModiBy"];
                                drSalesChanTable["IsInward"] = drComputeFIFO["IsInward"];
                                drSalesChanTable["STT"] = drComputeFIFO["STT"];
                                FIFOInwardTable.Rows.Add(drSalesChanTable);
                            }
                        }
                        // Calculate Amount for all Records					
                        foreach (DataRow drSalesChanRow in FIFOInwardTable.Rows)
                        {
                            // The per-unit dividend comes from row 0 on every pass. isCorporate 0
                            // uses IndiDiviAmount and 1 uses CorpDiviAmount, each falling back to
                            // Amount when null or zero. Any other isCorporate value leaves it at
                            // 0, which gives zero amounts.
                            if (isCorporate == 0)
                            {
                                if (dividendTransactionData.Rows[0]["IndiDiviAmount"] != null && dividendTransactionData.Rows[0]["IndiDiviAmount"] != System.DBNull.Value && Convert.ToDouble(dividendTransactionData.Rows[0]["IndiDiviAmount"]) != 0)
                                {
                                    dividendAmount = Convert.ToDecimal(dividendTransactionData.Rows[0]["IndiDiviAmount"]);
                                }
                                else
                                {
                                    dividendAmount = Convert.ToDecimal(dividendTransactionData.Rows[0]["Amount"]);
                                }
                            }
                            else if (isCorporate == 1)
                            {
                                if (dividendTransactionData.Rows[0]["CorpDiviAmount"] != null && dividendTransactionData.Rows[0]["CorpDiviAmount"] != System.DBNull.Value && Convert.ToDouble(dividendTransactionData.Rows[0]["CorpDiviAmount"]) != 0)
                                {
                                    dividendAmount = Convert.ToDecimal(dividendTransactionData.Rows[0]["CorpDiviAmount"]);
                                }
                                else
                                {
                                    dividendAmount = Convert.ToDecimal(dividendTransactionData.Rows[0]["Amount"]);
                                }
                            }
                            // NettNAV is 0 for growth, the sweep fund's NAV for sweeps and ExNAV
                            // for payouts.
                            rsPerUnit = Convert.ToDecimal(drSalesChanRow["NettNAV"]);
                            // Rounding for Units to 3 Digits
                            Amount = Math.Round(Convert.ToDecimal(drSalesChanRow["Units"]), 3);
                            
                            // Amount is the group's Units, rounded to 3 places, times the per-unit
                            // dividend. Decimal Math.Round sends a midpoint to the even digit.
                            drSalesChanRow["Amount"] = AmountSum = CalculateAmount(Amount, dividendAmount);
                            // Growth rows (type 11) keep only the amount. Other rows get Units =
                            // Amount / NettNAV, rounded to 3 places. For example, 14.75 units at
                            // 2.5 per unit give Amount 36.875; at NettNAV 12.3 that is
                            // 2.997967..., stored as 2.998. With NettNAV 0 the merged Units are
                            // left unrounded as they were.
                            if (Convert.ToDecimal(drSalesChanRow["TranTypeID"]) == 11)
                            {
                                drSalesChanRow["Units"] = 0;
                            }
                            else
                            {
                                if (rsPerUnit != decimal.Zero)
                                {
                                    drSalesChanRow["Units"] = CalculateUnits(AmountSum, rsPerUnit);
                                }
                            }
                        }
                    }
                }

                // A null result tells SaveData to skip this folio. It comes back both when no lot
                // had a DiviOpti and when every lot was skipped.
                if (ComputeFIFOTable.Rows.Count > 0)
                {
                    return FIFOInwardTable;
                }
                else
                {
                    return null;
                }

               }

            catch
            {
                throw;
            }
            finally
            {
                foundRows = null;
                rowFind = null;
                drSalesChanTable = null;
                drSalesChanData = null;
                NextExecutionDate = null;
                CommonLibBL = null;
            }
             
        }

        private int IsInward(DataRow eachFIFOInwardRow)
        {
            int isInward = 1;
            try
            {
                // The option is compared as text, so a DBNull option (text "") gives 1, the same
                // as payout and sweep.
                if (eachFIFOInwardRow["DiviOpti"].ToString() == "2" || eachFIFOInwardRow["DiviOpti"].ToString() == "4")
                {
                    isInward = 0;
                }
                else
                {
                    isInward = 1;
                }
            }
            catch
            {
                throw;
            }
            return isInward;
        }

        /// <summary>
        /// Calculate Units to be updated in Transaction Date
        /// </summary>
        /// <param name="dividendAmount"></param>
        /// <param name="nettNAV"></param>
        /// <returns></returns>
        /// 

        private decimal CalculateUnits(decimal dividendAmount, decimal nettNAV)
        {
            decimal units = 0;
            try
            {
                // Rounding for Units to 3 Digits
                units = Math.Round(dividendAmount / nettNAV, 3);
            }
            catch
            {
                throw;
            }
            return units;
        }

        private decimal CalculateAmount(decimal units, decimal rsPerUnit)
        {
            decimal amount = 0;
            try
            {
                // Decimal multiplication throws OverflowException rather than wrapping when the
                // product is out of range.
                amount = units * rsPerUnit;
            }
            catch
            {
                throw;
            }
            return amount;
        }

        private decimal CalculateSTT(decimal dividendAmount, DateTime transactionDate)
        {
            decimal transactionSTT = 0;
            decimal transactionAmount = 0;
            CommonLibBL CommonLibBL = null;
            try
            {
                CommonLibBL = new CommonLibBL(dataLibrary);
                // 1 - Dividend
                transactionSTT = CommonLibBL.GetSTT(1, transactionDate, transactionSTT);
                // The rate from GetSTT is used as a percentage. For example, an amount of 1000 at
                // a rate of 0.25 gives 1000 × 0.0025 = 2.50, rounded to 2 places.
                transactionAmount = Math.Round(dividendAmount * (transactionSTT / 100), 2);
            }
            catch
            {
                throw;
            }
            return transactionAmount;
        }

        /// <summary>
        /// Create a Concrete DAL Objec 
        /// </summary>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended MFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory MFMiscellaneousDALFactory = null;
            try
            {
                // A new factory is built on every call, and the Dividend DAL it returns is handed
                // back without being kept in a field, so each caller holds its own reference.
                MFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                MFMiscellaneousDAL = MFMiscellaneousDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.Dividend);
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
