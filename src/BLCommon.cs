/*
 * Builds brokerage voucher data: per-channel upfront and trail totals with computed TDS and net
 * columns, plus the trail commission rows behind them. GetDetailData reads payable rows through
 * one DAL. For trail it walks each fund, then each folio, and matches redemptions to purchase lots
 * oldest first in two FIFO passes. It then accrues commission per day held, using a running NAV
 * total. GetData calls GetDetailData and sums its tables per SaleChanID. The FIFO, NAV and
 * commission helpers hand tables to each other through instance fields, so within a folio they
 * must run in the order GetDetailData calls them.
 */
using System;
using System.Data;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;

using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	/// <summary>
	/// Instance fields carry intermediate tables between methods, so two concurrent runs on one
	/// instance would overwrite each other's state.
	/// </summary>
	class BLCommon
	{
		#region Declaration Part
		// Variable declaration
		private DataLib dataLibrary = null;
		/// <summary>
		/// Channel rows from the DAL's GetData; their schema seeds voucherDetailTable.
		/// </summary>
		private DataTable saleChanDetails = null;
		/// <summary>
		/// Trail output with the schema of the RETrailPayableTable input, filled by
		/// PopulateBrokerageTable across all funds and folios of one run.
		/// </summary>
		private DataTable trailCommissionTable = null;
		/// <summary>
		/// Day-by-day NAV with running CNAV for the fund being processed; rebuilt by
		/// SetCollectiveNAV for each fund and read by PopulateBrokerageTable.
		/// </summary>
		private DataTable cNAVTable = null;
		/// <summary>
		/// Remainder segments of partly redeemed lots for the current folio; replaced on each
		/// CalculateTransactionFIFO call and read by PopulateBrokerageTable right after.
		/// </summary>
		private DataTable redemptionTable = null;
		/// <summary>
		/// Result of GetData: one row per channel, with the added amount columns.
		/// </summary>
		private DataTable voucherDetailTable = null;
		#endregion
		#region Constructor
		internal BLCommon(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}
		#endregion

		#region Public members
		/// <summary>
		/// filterBy must be a DBParameters holding IsUpfront and IsTrail; GetDetailData also reads
		/// FromDate and ToDate from it. The cast throws for any other type.
		/// </summary>
		internal DataTable GetData(object filterBy)
		{
			#region Variable declatation
			int rowID = 0;
			int saleChanID = 0;
			DataTable upfrontTable = null;
			DataTable trailTable = null;
			DBParameters osDbParameter = null;
			DataSet detailDataSet = null;
			object upfrontSum = null;
			object trailSum = null;
			IMFMiscellaneousDALExtended osDAL = null;
			#endregion
			try
			{
				osDbParameter = (DBParameters)filterBy;
				osDAL = CreateDALInstance();
				// Besides returning the rows, this stores them in the field so their schema can be
				// cloned below.
				saleChanDetails = osDAL.GetData(filterBy);

				detailDataSet = GetDetailData(filterBy);

				// A flag that is false leaves its table null, so the matching sum below becomes 0.
				if (detailDataSet != null)
				{
					if (detailDataSet.Tables.Count > 0)
					{
						if (Convert.ToBoolean(osDbParameter.Item("IsUpfront").Value))
						{
							upfrontTable = detailDataSet.Tables["REUpfrontPayableTable"];
						}

						if (Convert.ToBoolean(osDbParameter.Item("IsTrail").Value))
						{
							trailTable = detailDataSet.Tables["RETrailPayableTable"];
						}
					}
				}

				// saleChanDetails
				voucherDetailTable = saleChanDetails.Clone();

				//Add the additional columns
				AddColumnsToVoucherTable();

				// Populate the detail row
				foreach (DataRow saleRow in saleChanDetails.Rows)
				{
					upfrontSum = 0;
					trailSum = 0;
					
					// rowID is the index of the row imported just below. This holds because the
					// cloned table starts empty and ImportRow appends one row per loop.
					saleChanID = Convert.ToInt32(saleRow["SaleChanID"]);
					
					//Import the data from Selected Saleschan
					voucherDetailTable.ImportRow(saleRow);

					// Compute returns DBNull when no row matches the channel; that case is mapped
					// to 0 below.
					if (upfrontTable != null)
						upfrontSum = upfrontTable.Compute("SUM(BrokAmount)", "SaleChanID = " + saleChanID);
					else
						upfrontSum = 0;

					if (trailTable != null)
						trailSum = trailTable.Compute("SUM(CommAmount)", "SaleChanID = " + saleChanID);	
					else
						trailSum = 0;	

					// Rounded to two decimals, to even at the midpoint, which is Decimal.Round's
					// default. Example: sums 600.25 + 400.126 = 1000.376 become 1000.38.
					voucherDetailTable.Rows[rowID]["UpfrAmou"] = Decimal.Round(Convert.ToDecimal((upfrontSum == System.DBNull.Value) ? 0:upfrontSum),2);
					voucherDetailTable.Rows[rowID]["TraiAmou"] = Decimal.Round(Convert.ToDecimal((trailSum == System.DBNull.Value) ? 0:trailSum),2);

					rowID+=1;
				}

				// Marks the imported and edited rows as unchanged, so later edits by the caller
				// show up as modifications.
				voucherDetailTable.AcceptChanges();
			}
			catch
			{
				throw;
			}
			finally
			{
				osDbParameter = null;
				osDAL = null;
				upfrontTable = null;
				trailTable = null;
				detailDataSet = null;
			}
			return voucherDetailTable;
		}

		/// <summary>
		/// Returns a DataSet named REBrokPayableSet. It holds REUpfrontPayableTable and
		/// RETrailPayableTable as the IsUpfront and IsTrail flags allow, and is empty when both are
		/// false.
		/// </summary>
		internal DataSet GetDetailData(object filterBy)
		{
			string fromDate = "";
			string toDate = "";
			DataSet payableDataSet = null;
			DataTable dailyNAVTable = null;
			DataTable trailPayableTable = null;
			DataSet folioDataSet = null; 
			DataTable transactionFifoTable = null;
			DataTable fundsTable = null;
			DataTable fifoTable = null;
			DataTable inwardTable = null;
			DataTable outwardTable = null;
			DataTable dailyInwardOutwardTable = null;
			DataTable adjOutwardTable = null;
			DataRow[] folioRows = null;
			DataRow fifoRow = null;
			DataTable upfrontTable = null;
			string endFilter="";
			bool isUpfront = false;
			bool isTrail = false;
			IMFMiscellaneousDALExtended osDAL = null;
			DBParameters osDbParameter = null;

			try
			{
				osDAL = CreateDALInstance();
				osDbParameter = (DBParameters)filterBy;
				// The dates are converted to strings once here, then passed as text to the NAV,
				// FIFO and commission helpers.
				fromDate = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(osDbParameter.Item("FromDate").Value));
				toDate= DateLibrary.ConvertDateToInternational(Convert.ToDateTime(osDbParameter.Item("ToDate").Value));				
				isUpfront = Convert.ToBoolean(osDbParameter.Item("IsUpfront").Value);
				isTrail = Convert.ToBoolean(osDbParameter.Item("IsTrail").Value);

				folioDataSet = osDAL.GetDetailData(filterBy);
				
				if (isUpfront)
				{
					// Copy gives a table that belongs to no DataSet, which the Tables.Add on
					// payableDataSet below requires.
					upfrontTable = folioDataSet.Tables["REUpfrontPayableTable"].Copy();
				}

				if (isTrail)
				{
					#region Calculate Trail

					// trailPayableTable, the DAL's per-folio rows, drives the loops.
					// trailCommissionTable gets the same schema but is filled only with computed
					// rows.
					trailPayableTable = folioDataSet.Tables["RETrailPayableTable"].Copy();
					trailCommissionTable = trailPayableTable.Clone();

					fundsTable = GetTableForDistinctFunds(trailPayableTable);

					// 1=1 matches every row, so CalculateTransactionFIFO returns all lots.
					endFilter = "1=1";

					foreach (DataRow fundRow in fundsTable.Rows)
					{
						// The NAV tables are built once per fund and shared by every folio of that
						// fund.
						dailyNAVTable = GetDailyNav(fromDate,toDate,Convert.ToInt32(fundRow["FundID"]));
						cNAVTable = SetCollectiveNAV(fromDate,toDate,Convert.ToInt32(fundRow["FundID"]),dailyNAVTable);
						folioRows = trailPayableTable.Select("FundID = " + fundRow["FundID"] );

						foreach (DataRow folioRow in folioRows)
						{
							// folioDataSet is reused here. Its tables are read by position 0 to 3
							// as inward, outward, daily inward/outward and adjusted outward.
							folioDataSet = GetInwardOutwardData(Convert.ToInt32(folioRow["FoliID"]),Convert.ToInt32(folioRow["AMCId"]),Convert.ToInt32(folioRow["FundId"]),fromDate,toDate);
												
							inwardTable = folioDataSet.Tables[0];
							outwardTable = folioDataSet.Tables[1];
							dailyInwardOutwardTable = folioDataSet.Tables[2];
							adjOutwardTable = folioDataSet.Tables[3];

							// First FIFO pass: outward units consume inward lots, so BalanceUnits
							// becomes what remains after those redemptions.
							fifoTable = CalculateFIFO(inwardTable,outwardTable);

							// The daily rows are appended only after the first pass, so they take
							// no part in it but do take part in the second.
							foreach (DataRow dailyInwardOutRow in dailyInwardOutwardTable.Rows)
							{
								fifoRow = fifoTable.NewRow();
								fifoRow["SrNo"] = dailyInwardOutRow["SrNo"];
								fifoRow["TranTypeID"] = dailyInwardOutRow["TranTypeId"];	//Add the tranTypeId
								fifoRow["TranDate"] = dailyInwardOutRow["TranDate"];
								fifoRow["SaleChanId"] = dailyInwardOutRow["SaleChanId"];
								fifoRow["SaleChanName"] = dailyInwardOutRow["SaleChanName"];
								fifoRow["Units"] = dailyInwardOutRow["Units"];
								fifoRow["AdjUnits"] = dailyInwardOutRow["AdjUnits"];
								fifoRow["TranAdjUnits"] = dailyInwardOutRow["TranAdjUnits"];
								fifoRow["FundID"] = dailyInwardOutRow["FundID"];
								fifoRow["AMCID"] = dailyInwardOutRow["AMCID"];

								fifoTable.Rows.Add(fifoRow);
							}

							// Added after CalculateFIFO and before CalculateTransactionFIFO, which
							// writes it; lots never closed keep DBNull.
							fifoTable.Columns.Add("BalanceDateUpto",typeof(DateTime));
							

							// Passing the field by ref lets CalculateTransactionFIFO replace
							// redemptionTable with this folio's segments before
							// PopulateBrokerageTable reads them.
							transactionFifoTable = CalculateTransactionFIFO(fifoTable,adjOutwardTable,ref redemptionTable,endFilter);

							PopulateBrokerageTable(transactionFifoTable,folioRow,fromDate,toDate);
						}
					}
					#endregion
				}
					
				// Neither result table belongs to a DataSet, one coming from Copy and the other
				// from Clone, so both can be added here.
				payableDataSet = new DataSet("REBrokPayableSet");
				
				if (isUpfront)
				{
					upfrontTable.TableName = "REUpfrontPayableTable";
					payableDataSet.Tables.Add(upfrontTable);
				}

				if (isTrail)
				{
					trailCommissionTable.TableName = "RETrailPayableTable";
					payableDataSet.Tables.Add(trailCommissionTable);
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				dailyNAVTable = null;
				trailPayableTable = null;
				folioDataSet = null;
				transactionFifoTable = null;
				fundsTable = null;
				fifoTable = null;
				inwardTable = null;
				outwardTable = null;
				dailyInwardOutwardTable = null;
				adjOutwardTable = null;
				folioRows = null;
				fifoRow = null;
			}
			return payableDataSet;
		}

		/// <summary>
		/// Returns one FundId row per distinct fund, in first-seen order. Example: FundIds 3, 5, 3
		/// give 3 and 5. Callers read the column as FundID, which works because DataRow name lookup
		/// falls back to a case-insensitive match.
		/// </summary>
		private DataTable GetTableForDistinctFunds(DataTable fundsTable)
		{
			DataRow[] tempRows = null;
			DataRow dataRow = null;
			DataTable newTable = null;
			try
			{
				
				newTable = new DataTable();
				newTable.Columns.Add("FundId",typeof(int));
				
				foreach (DataRow fundRow in fundsTable.Rows)
				{
					tempRows = newTable.Select("FundId = " + Convert.ToInt32(fundRow["FundId"]));
					if (tempRows.Length == 0) 
					{
						dataRow = newTable.NewRow();
						dataRow["FundId"] = fundRow["FundId"];
						newTable.Rows.Add(dataRow);
					}
				}
			}	
			catch
			{
				tempRows = null;
				dataRow = null;
			}
			return newTable;
		}

		/// <summary>
		/// Adds trail rows for one folio's channel: one per open lot, then one per remainder
		/// segment of that lot. Commission accrues daily as NAV summed over the days held × units ×
		/// rate/100/365. Example: 100 units at rate 1 with NAV summing to 220 over 22 days give 220
		/// × 100 × 0.01 / 365 ≈ 0.603.
		/// </summary>
		private void PopulateBrokerageTable(DataTable fifoTable,DataRow folioRow,
					 	string fromDate,string toDate)
		{
			int unitsAgeDays = 0;
			int trailDays = 0;
			double navCommRate = 0;
			double collectiveNAV = 0;
			DataRow[] tempRows = null;
			DataRow trailRow = null;
			DataRow[] remainderRows = null;
			DateTime tranDate;
			TimeSpan ts ;
			string filter = "";

			try
			{
				// BalanceUnits here is what is left after the first FIFO pass. Lots come oldest
				// first, and only those of the folio row's channel.
				tempRows = fifoTable.Select("BalanceUnits > 0  AND SaleChanID = " + folioRow["SaleChanID"],"TranDate");
				foreach (DataRow balRow in tempRows)
				{
					trailRow = trailCommissionTable.NewRow();
					trailRow["FoliID"] = folioRow["FoliID"];
					trailRow["FoliNumb"] = folioRow["FoliNumb"];
					trailRow["AMCName"] = folioRow["AMCName"];
					trailRow["FundName"] = folioRow["FundName"];
					trailRow["SaleChanID"] = folioRow["SaleChanID"];
					trailRow["ChanName"] = folioRow["ChanName"];
					trailRow["ChanShorName"] = folioRow["ChanShorName"];
					trailRow["Investor"] = folioRow["Investor"];
					trailRow["AMCId"] = folioRow["AMCId"];
					trailRow["FundId"] = folioRow["FundId"];
					trailRow["Units"] = folioRow["Units"];

					trailRow["TranDate"] = balRow["TranDate"];
					trailRow["TrailUnit"] = balRow["BalanceUnits"];

					// unitsAgeDays counts the days within the period that the units earn trail,
					// starting at the later of TranDate and fromDate. A set BalanceDateUpto ends
					// the span on that redemption date, excluded. Otherwise the span runs to
					// toDate, included, hence the +1. Example: fromDate 1 Jan, toDate 31 Jan,
					// TranDate 10 Jan, no close date: 21 + 1 = 22 days.
					if (balRow["BalanceDateUpto"] != System.DBNull.Value)
					{
						if (Convert.ToDateTime(balRow["TranDate"]) > Convert.ToDateTime(fromDate))
						{
							ts = Convert.ToDateTime
								(balRow["BalanceDateUpto"]) - Convert.ToDateTime(balRow["TranDate"]);
							unitsAgeDays = ts.Days;
						}
						else
						{
							ts = Convert.ToDateTime
								(balRow["BalanceDateUpto"])- Convert.ToDateTime(fromDate);
							unitsAgeDays = ts.Days;
						}
					}
					else
					{
						if (Convert.ToDateTime(balRow["TranDate"]) > Convert.ToDateTime(fromDate))
						{
							ts = Convert.ToDateTime
								(toDate) - Convert.ToDateTime(balRow["TranDate"]);
							unitsAgeDays = ts.Days + 1;
						}
						else
						{
							ts = Convert.ToDateTime
								(toDate) - Convert.ToDateTime(fromDate);
							unitsAgeDays = ts.Days + 1;
						}
					}

					trailRow["TrailFor"] = unitsAgeDays;
					// trailDays is the lot's total age from purchase to the end of the span, and
					// it is passed as UnitDays to the rate lookup.
					trailDays =CalculateUnitsAgeDays
						(Convert.ToDateTime(balRow["TranDate"])
						,Convert.ToDateTime(fromDate),unitsAgeDays);
					
					trailRow["UnitsAgeDays"] = trailDays;
					
					navCommRate = GetCommissionRate
							(Convert.ToInt32(folioRow["FundId"])
							,Convert.ToInt32(folioRow["SaleChanID"])
							,Convert.ToInt32(balRow["TranTypeId"])
							,trailDays,Convert.ToDateTime(balRow["TranDate"]));

					// A zero rate, which is also returned when no rate row exists, drops this row.
					// The continue also skips this lot's remainder segments.
					if (navCommRate <= 0) 
					{
						continue;
					}
					
					trailRow["CommRate"] = navCommRate;
					
					tranDate = Convert.ToDateTime(balRow["TranDate"]);
					// The NAV sum starts where the span starts, at the later of the trade date and
					// fromDate.
					if (tranDate >= Convert.ToDateTime(fromDate))
							collectiveNAV = GetCollectiveNAV(unitsAgeDays
							,DateLibrary.ConvertDateToInternational(tranDate),cNAVTable);
					else
						collectiveNAV = GetCollectiveNAV(unitsAgeDays
							,fromDate,cNAVTable);
					
					trailRow["CommAmount"] = 
						(collectiveNAV
						* Convert.ToDouble(balRow["BalanceUnits"])
						* (navCommRate/100)/365);

					trailCommissionTable.Rows.Add(trailRow);

					// This lot's remainder segments, oldest first, as CalculateTransactionFIFO
					// recorded them for the same folio.
					filter = "SrNo = " + Convert.ToInt32(balRow["SrNo"]);
					remainderRows = redemptionTable.Select(filter,"TranDate");

					foreach (DataRow redRow in remainderRows)
					{
						trailRow = trailCommissionTable.NewRow();
						trailRow["FoliID"] = folioRow["FoliID"];
						trailRow["FoliNumb"] = folioRow["FoliNumb"];
						trailRow["AMCName"] = folioRow["AMCName"];
						trailRow["FundName"] = folioRow["FundName"];
						trailRow["SaleChanID"] = folioRow["SaleChanID"];
						trailRow["ChanName"] = folioRow["ChanName"];
						trailRow["ChanShorName"] = folioRow["ChanShorName"];
						trailRow["AMCId"] = folioRow["AMCId"];
						trailRow["FundId"] = folioRow["FundId"];
						trailRow["Units"] = folioRow["Units"];
						trailRow["NAV"] = folioRow["NAV"];

						// TranDate stays the lot's purchase date. The span, the NAV window and the
						// rate date all start from the segment's own start, its redemption date.
						trailRow["TranDate"] = balRow["TranDate"];
						trailRow["TrailUnit"] = redRow["BalanceUnits"];

						if (redRow["BalanceDateUpto"] != System.DBNull.Value)
						{
							ts = Convert.ToDateTime
								(redRow["BalanceDateUpto"])- Convert.ToDateTime(redRow["TranDate"]);
							unitsAgeDays = ts.Days;
						}
						else
						{
							ts = Convert.ToDateTime
								(toDate) - Convert.ToDateTime(redRow["TranDate"]);
							unitsAgeDays = ts.Days + 1;
						}
						
						trailRow["TrailFor"] = unitsAgeDays;
						// The age still counts from the lot's purchase date, not from the segment
						// start.
						trailDays =CalculateUnitsAgeDays(Convert.ToDateTime
							(balRow["TranDate"]),Convert.ToDateTime
							(fromDate),unitsAgeDays);
					
				
						trailRow["UnitsAgeDays"] = trailDays;

						navCommRate = GetCommissionRate(Convert.ToInt32(folioRow["FundId"])
							,Convert.ToInt32(folioRow["SaleChanID"])
							,Convert.ToInt32(balRow["TranTypeId"])
							,trailDays,Convert.ToDateTime(redRow["TranDate"]));

						// Here the continue skips only this segment.
						if (navCommRate <= 0) 
						{
							continue;
						}

						trailRow["CommRate"] = navCommRate;
					
						tranDate = Convert.ToDateTime(redRow["TranDate"]);
						if (tranDate >= Convert.ToDateTime(fromDate))
							collectiveNAV = GetCollectiveNAV(unitsAgeDays
								,DateLibrary.ConvertDateToInternational(tranDate),cNAVTable);
						else
							collectiveNAV = GetCollectiveNAV(unitsAgeDays
								,fromDate,cNAVTable);
					
						trailRow["CommAmount"] = 
							(collectiveNAV
							* Convert.ToDouble(redRow["BalanceUnits"])
							* (navCommRate/100)/365);

						trailCommissionTable.Rows.Add(trailRow);
					}
				}
			}
			catch
			{
				throw;
			}
		}


		/// <summary>
		/// Adds the days held before startDate to trailDays when the lot was bought on or before
		/// that date. Example: inward 1 Dec, start 1 Jan and trailDays 22 give 31 + 22 = 53; an
		/// inward date of 10 Jan gives 22.
		/// </summary>
		private int CalculateUnitsAgeDays(DateTime inwardDate, DateTime startDate, int trailDays) 
		{
			int unitDays = 0;
			try
			{
				TimeSpan ts = startDate - inwardDate;

				if (inwardDate <= startDate)
				{
					unitDays = ts.Days + trailDays;
				}
				else
				{
					unitDays = trailDays;
				}

				return unitDays;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Looks up BrokRate through the DAL's GetCommissionRate process by fund, channel,
		/// transaction type, days held and trade date. No matching row yields 0, which callers
		/// treat as no commission. A new DAL is created on every call, once per lot or segment.
		/// </summary>
		private double GetCommissionRate(int fundID, int saleChanID, int tranTypeID,int unitDays,DateTime inwardDate)
		{
			double commRate = 0;
			DataSet commDataSet = null;
			DBParameters osDbParameter = null;
			string tranDate = "";
			IMFMiscellaneousDALExtended osDAL = null;

			try
			{
				tranDate = DateLibrary.ConvertDateToInternational(inwardDate);
				osDbParameter = new DBParameters();
				osDbParameter.Add(new DBParameter("FundId",fundID));
				osDbParameter.Add(new DBParameter("SaleChanID",saleChanID));
				osDbParameter.Add(new DBParameter("TranTypeID",tranTypeID));
				osDbParameter.Add(new DBParameter("UnitDays",unitDays));
				osDbParameter.Add(new DBParameter("TranDate",tranDate));				

				osDAL = CreateDALInstance();
				commDataSet = osDAL.ProcessData(osDbParameter,"GetCommissionRate");
				if (commDataSet.Tables[0].Rows.Count != 0)
					commRate = Convert.ToDouble(commDataSet.Tables[0].Rows[0]["BrokRate"]);
			}
			catch
			{
				throw;
			}
			finally
			{
				osDAL = null;
				commDataSet = null;
				osDbParameter = null;
			}
			return commRate;
		}

		/// <summary>
		/// Returns the DAL's GetInwardOutwardData result as is. GetDetailData relies on it having
		/// at least four tables in a fixed order.
		/// </summary>
		private DataSet GetInwardOutwardData(int folioID,int amcID,int fundID,string fromDate,string toDate)
		{
			DataSet folioDataSet = null;
			IMFMiscellaneousDALExtended osDAL = null;
			DBParameters osDbParameter = null;

			try
			{
				folioDataSet = new DataSet();
				osDbParameter = new DBParameters();
				osDbParameter.Add(new DBParameter("FoliId",folioID));
				osDbParameter.Add(new DBParameter("AmcId",amcID));
				osDbParameter.Add(new DBParameter("FundId",fundID));
				osDbParameter.Add(new DBParameter("FromDate",fromDate));
				osDbParameter.Add(new DBParameter("ToDate",toDate));				
				
				osDAL = CreateDALInstance();
				
				folioDataSet = osDAL.ProcessData(osDbParameter,"GetInwardOutwardData");
			}
			catch
			{
				throw;
			}
			finally
			{
				osDbParameter = null;
				osDAL = null;
			}
			return folioDataSet;
		}
		
		/// <summary>
		/// Only the first result table is used. SetCollectiveNAV filters it by NAVDate and reads
		/// NAV from it.
		/// </summary>
		private DataTable GetDailyNav(string fromDate,string toDate, int fundID)
		{
			DataSet navDataSet = null;
			DBParameters osDbParameter = null;
			IMFMiscellaneousDALExtended osDAL = null;
			try
			{
				osDbParameter = new DBParameters();
				osDbParameter.Add(new DBParameter("FundID",fundID));
				osDbParameter.Add(new DBParameter("FromDate",fromDate));
				osDbParameter.Add(new DBParameter("ToDate",toDate));
				
				osDAL = CreateDALInstance();
				
				navDataSet = osDAL.ProcessData(osDbParameter,"GetDailyNAV");
			}
			catch
			{
				throw;
			}
			finally
			{
				osDbParameter = null;
				osDAL = null;
			}
			return navDataSet.Tables[0];
		}

		/// <summary>
		/// Must run after voucherDetailTable is cloned and before rows are imported. TDSPerc must
		/// already exist in the channel schema, since only its default is set here.
		/// </summary>
		private void AddColumnsToVoucherTable()
		{
			//Add Additional Columns
			try
			{
				voucherDetailTable.Columns.Add("UpfrAmou",typeof(decimal));
				voucherDetailTable.Columns["UpfrAmou"].DefaultValue = 0;
				voucherDetailTable.Columns.Add("TraiAmou",typeof(decimal));
				voucherDetailTable.Columns["TraiAmou"].DefaultValue = 0;
				voucherDetailTable.Columns["TDSPerc"].DefaultValue = 0;
				// An expression column, recomputed whenever its inputs change. Example: UpfrAmou
				// 1000, TraiAmou 500 and TDSPerc 10 give 150.
				voucherDetailTable.Columns.Add("TDSAmou",typeof(decimal),"((ISNULL(UpfrAmou,0) + ISNULL(TraiAmou,0) ) * ISNULL(TDSPerc,0)/100)");
				voucherDetailTable.Columns.Add("Deduction",typeof(decimal));
				voucherDetailTable.Columns["Deduction"].DefaultValue = 0;
				voucherDetailTable.Columns.Add("NettAmou",typeof(decimal));
				// NettAmou is not derived here; it is non-nullable with 0 as its default.
				voucherDetailTable.Columns["NettAmou"].AllowDBNull = false;
				voucherDetailTable.Columns["NettAmou"].DefaultValue = 0;
				voucherDetailTable.Columns.Add("DeduDesc",typeof(string));
				voucherDetailTable.Columns.Add("Mode",typeof(string));
				voucherDetailTable.Columns.Add("CheqNumb",typeof(string));
				voucherDetailTable.Columns.Add("VoucherNo",typeof(string));
				voucherDetailTable.Columns.Add("NettAmountInWords",typeof(string));
				// Continuing the example, a Deduction of 50 gives 1000 + 500 − 150 − 50 = 1300.
				voucherDetailTable.Columns.Add("OrigNettAmou",typeof(decimal),"ISNULL(UpfrAmou,0) + ISNULL(TraiAmou,0) - ISNULL(TDSAmou,0) - ISNULL(Deduction,0)");
				voucherDetailTable.Columns["OrigNettAmou"].DefaultValue = 0;
			}
			catch
			{
				throw;
			}
			
		}

		/// <summary>
		/// Builds a new factory and a BrokTdsVoucherDAL on every call. Each data helper in this
		/// class goes through it, so each query gets its own DAL object.
		/// </summary>
		private IMFMiscellaneousDALExtended CreateDALInstance()
		{
			IMFMiscellaneousDALExtended osDAL = null;
			MFMiscellaneousDALFactory dalFactory = null;
			try
			{
				dalFactory = new MFMiscellaneousDALFactory(dataLibrary);
				osDAL = dalFactory.GetMFMiscellaneousDALExtended
					(MFMiscellaneous.BrokTdsVoucherDAL);
			}
			catch
			{
				throw;
			}
			finally
			{
				dalFactory = null;
			}
			return osDAL;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Adds BalanceUnits = Units − AdjUnits to inwardTable and returns that same table,
		/// changed. A second call on one table would throw on the duplicate column. Each outward
		/// row takes its units from open lots, oldest first, by raising their AdjUnits. Example:
		/// lots of 100 and 50 and a redemption of 120 give AdjUnits of 100 and 20, leaving balances
		/// of 0 and 30.
		/// </summary>
		private DataTable CalculateFIFO(DataTable inwardTable, DataTable outwardTable)
		{

			double nSplitAmt = 0d;
			double nUnits = 0d;
			double nRemUnits = 0d;
			DataRow[] arrSplitRows = null;
			try
			{
			
				inwardTable.Columns.Add("BalanceUnits",typeof(decimal),"Units - AdjUnits");
				foreach(DataRow folioRow in outwardTable.Rows)
				{
					nRemUnits = 0;
					nSplitAmt = Convert.ToDouble(folioRow["Units"]);
					// Selected again for every outward row, because the previous row's adjustments
					// change which lots are still open.
					arrSplitRows =  inwardTable.Select("BalanceUnits > 0","TranDate");
					foreach (DataRow splitRow in arrSplitRows)
					{
						nUnits = Convert.ToDouble(splitRow["BalanceUnits"]);
						if (nUnits>=nSplitAmt)
						{
							nRemUnits = nSplitAmt;
							nSplitAmt = 0;	
						}
						else 
						{
							nSplitAmt -= nUnits;
							nRemUnits = nUnits;	
						}
						splitRow["AdjUnits"] = Convert.ToDouble(splitRow["AdjUnits"]) + nRemUnits;
						// If the open lots run out first, the loop simply ends and the leftover
						// units are not recorded.
						if (nSplitAmt <= 0) break;			
					}					
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				arrSplitRows = null;
			}
			return inwardTable;
		}


		/// <summary>
		/// Same FIFO over BalanceUnits minus TranAdjUnits. A lot that becomes empty gets
		/// BalanceDateUpto, or its latest remainder does, set to the redemption date. A partial
		/// redemption adds a remainder row to redemptionTable. Only rows matching filter are returned.
		/// </summary>
		private DataTable CalculateTransactionFIFO(DataTable inwardTable
			, DataTable outwardTable,ref DataTable redemptionTable,string filter)
		{
			double nSplitAmt = 0d;
			double nUnits = 0d;
			double nRemUnits = 0d;
			double nBalance = 0d;
			DataRow[] arrSplitRows = null;
			int nLen = 0;
			DataRow[] redemptionRows = null;
			DataRow[] fifoRows = null;
			DataRow fifoRow = null;
			DataTable fifoTable = null;

			try
			{
			
				// What remains after both passes, since BalanceUnits already subtracts AdjUnits.
				inwardTable.Columns.Add("BalanceUnitsTransaction",typeof(decimal),"BalanceUnits - TranAdjUnits");

				// A fresh table on each call, so segments never carry over from one folio to the
				// next.
				redemptionTable = DesignRedemptionTable();
				// Schema only, including the new expression column; rows are copied in at the end.
				fifoTable = inwardTable.Clone();
				DataRow remainderRow = null;

				for (int i=0;i<=outwardTable.Rows.Count -1;i++)
				{
					nRemUnits = 0;
					nSplitAmt = Convert.ToDouble(outwardTable.Rows[i]["Units"]);
					arrSplitRows =  inwardTable.Select("BalanceUnitsTransaction > 0","TranDate");
					for (int j=0;j<=arrSplitRows.Length-1;j++)
					{
						nUnits = Convert.ToDouble(arrSplitRows[j]["BalanceUnitsTransaction"]);
						// Example: a lot of 100 bought 1 Jan, redeemed 30 on 10 Jan and 70 on 20
						// Jan. The first redemption leaves 70, so the lot row closes on 10 Jan and
						// a remainder (10 Jan, 70) is added. The second takes all 70 and closes
						// that remainder on 20 Jan.
						if (nUnits>=nSplitAmt)
						{
							nBalance = nUnits - nSplitAmt;
							if (nBalance != 0)
							{
								redemptionRows = redemptionTable.Select
									("SrNo = " + Convert.ToInt32(arrSplitRows[j]["SrNo"]));
								remainderRow = redemptionTable.NewRow();
								remainderRow["SrNo"] = arrSplitRows[j]["SrNo"];
								remainderRow["TranDate"] = outwardTable.Rows[i]["TranDate"];
								remainderRow["BalanceUnits"] = nBalance;
								
								// When the lot already has remainders, the close date is written
								// to the last row added to redemptionTable.
								if (redemptionRows.Length != 0) 
								{
									nLen = redemptionTable.Rows.Count;
									redemptionTable.Rows[nLen - 1]["BalanceDateUpto"] =
										outwardTable.Rows[i]["TranDate"];
								}										
								else
									arrSplitRows[j]["BalanceDateUpto"] = outwardTable.Rows[i]["TranDate"];
								
								redemptionTable.Rows.Add(remainderRow);
							}
							else
							{
								// A full redemption closes the lot's latest remainder, if any.
								redemptionRows = redemptionTable.Select("SrNo = " + Convert.ToInt32(arrSplitRows[j]["SrNo"]));
								(redemptionRows.Length != 0 ? redemptionRows[redemptionRows.Length - 1] : arrSplitRows[j])["BalanceDateUpto"] = outwardTable.Rows[i]["TranDate"];
							}
							
							nRemUnits = nSplitAmt;
							nSplitAmt = 0;	
						}	
						else 
						{
							// A lot smaller than what is still to be redeemed is emptied: its
							// latest segment closes on this date, and the rest moves on to the
							// next lot.
							redemptionRows = redemptionTable.Select("SrNo = " + Convert.ToInt32(arrSplitRows[j]["SrNo"]));
							(redemptionRows.Length != 0 ? redemptionRows[redemptionRows.Length - 1] : arrSplitRows[j])["BalanceDateUpto"] = outwardTable.Rows[i]["TranDate"];
							nSplitAmt -= nUnits;
							nRemUnits = nUnits;	
						}
						// Raising TranAdjUnits lowers BalanceUnitsTransaction, which the next
						// outward row's Select sees.
						arrSplitRows[j]["TranAdjUnits"] = Convert.ToDouble(arrSplitRows[j]["TranAdjUnits"]) + nRemUnits;
						if (nSplitAmt <= 0) break;			
					}					
				}
				// Only the columns listed below are copied; others such as SaleChanName, FundID
				// and AMCID stay DBNull. PopulateBrokerageTable reads only copied columns.
				fifoRows = inwardTable.Select(filter);

				foreach (DataRow dailyInwardOutRow in fifoRows)
				{
					fifoRow = fifoTable.NewRow();
					fifoRow["SrNo"] = dailyInwardOutRow["SrNo"];
					fifoRow["TranTypeID"] = dailyInwardOutRow["TranTypeId"];
					//Add the tranTypeId
					fifoRow["TranDate"] = dailyInwardOutRow["TranDate"];
					fifoRow["SaleChanId"] = dailyInwardOutRow["SaleChanId"];
					fifoRow["Units"] = dailyInwardOutRow["Units"];
					fifoRow["AdjUnits"] = dailyInwardOutRow["AdjUnits"];
					fifoRow["TranAdjUnits"] = dailyInwardOutRow["TranAdjUnits"];
					fifoRow["BalanceDateUpto"] = dailyInwardOutRow["BalanceDateUpto"];
					fifoRow["BalanceUnits"] = dailyInwardOutRow["BalanceUnits"];
					fifoRow["BalanceUnitsTransaction"] = dailyInwardOutRow["BalanceUnitsTransaction"];
					fifoTable.Rows.Add(fifoRow);
				}

				return fifoTable;
			}
			catch
			{
				throw;
			}
			finally
			{
				redemptionRows = null;
				fifoRows = null;
				fifoRow = null;
			}
		}

		/// <summary>
		/// Creates the empty segment schema: lot SrNo, segment start TranDate, units held, and
		/// BalanceDateUpto, which is DBNull while the segment is open. Besides returning the table,
		/// it also assigns the field directly.
		/// </summary>
		private DataTable DesignRedemptionTable()
		{

			try
			{
				redemptionTable = new DataTable();
				redemptionTable.Columns.Add("SrNo",typeof(int));
				redemptionTable.Columns.Add("TranDate",typeof(DateTime));
				redemptionTable.Columns.Add("BalanceUnits",typeof(double));
				redemptionTable.Columns.Add("BalanceDateUpto",typeof(DateTime));
			}
			catch
			{
				throw;
			}
			return redemptionTable;

		}

		/// <summary>
		/// Builds one row per calendar day from startDate to endDate, both included, with that
		/// day's NAV and the running total CNAV. A missing, null or zero NAV repeats the previous
		/// day's value. On the first day it takes the latest earlier NAV in dailyNAVTable, or 0 if
		/// there is none. Example: 10 on 1 Jan, none on 2 Jan and 12 on 3 Jan give NAV 10, 10, 12
		/// and CNAV 10, 20, 32.
		/// </summary>
		private DataTable SetCollectiveNAV(string startDate,string endDate, int fundID,DataTable dailyNAVTable)
		{
			double cumNAV = 0.0;
			string tempDate = "";
			DataRow[] dailyNAVRows = null;
			DataRow newRow = null;
			DataView dailyNAVView = null;
			bool isNAVZero = false;
			TimeSpan tsDays;
			
			DateTime tempDateTime = new DateTime(1900,1,1);

			try
			{
				tsDays = Convert.ToDateTime(endDate) - Convert.ToDateTime(startDate);
				cNAVTable = dailyNAVTable.Clone();
				tempDateTime = Convert.ToDateTime(startDate);
				
				// tsDays.Days + 1 iterations, one per day.
				for(int i = 0;i <= tsDays.Days;i++)
				{
					newRow = cNAVTable.NewRow();
					tempDate = DateLibrary.ConvertDateToInternational(tempDateTime);
					dailyNAVRows = dailyNAVTable.Select("NAVDATE = '" + tempDate + "'");

					if (dailyNAVRows.Length != 0)
					{
						if (dailyNAVRows[0]["NAV"] != System.DBNull.Value)
						{
							if (Convert.ToDouble(dailyNAVRows[0]["NAV"]) != 0.0)
							{
								cumNAV = cumNAV + Convert.ToDouble(dailyNAVRows[0]["NAV"]);
								newRow["NAVDate"] = tempDateTime.Date;
								newRow["NAV"] = Convert.ToDouble(dailyNAVRows[0]["NAV"]);
								newRow["CNAV"] = cumNAV;
							}
							else
							{
								isNAVZero = true;
							}
						}
						else
						{
							isNAVZero = true;
						}
					}
					else
					{
						isNAVZero = true;
					}

					if (isNAVZero)
					{
						isNAVZero = false;
						if (cNAVTable.Rows.Count == 0)
						{
							dailyNAVView = dailyNAVTable.DefaultView;
							// Sets RowFilter and Sort on dailyNAVTable's DefaultView, which stays
							// filtered after this method returns.
							dailyNAVView.RowFilter = "NAVDate < '" + tempDate + "'";
							dailyNAVView.Sort = "NAVDate Desc";
							if (dailyNAVView.Count != 0)
							{
								cumNAV = cumNAV + Convert.ToDouble(dailyNAVView[0].Row["NAV"]);
								newRow["NAVDate"] = tempDateTime.Date;
								newRow["NAV"] = Convert.ToDouble(dailyNAVView[0].Row["NAV"]);
								newRow["CNAV"] = cumNAV;
							}
							else
							{
								cumNAV = cumNAV + 0;
								newRow["NAVDate"] = tempDateTime.Date;
								newRow["NAV"] = 0;
								newRow["CNAV"] = cumNAV;
							}
						}
						else
						{
							// Rows[i − 1] is the previous day, because exactly one row is added on
							// each iteration.
							cumNAV = cumNAV + Convert.ToDouble(cNAVTable.Rows[i-1]["NAV"]);
							newRow["NAVDate"] = tempDateTime.Date;
							newRow["NAV"] = Convert.ToDouble(cNAVTable.Rows[i-1]["NAV"]);
							newRow["CNAV"] = cumNAV;
						}
					}
					
					tempDateTime = tempDateTime.AddDays(1);						
					cNAVTable.Rows.Add(newRow);
				}

			}
			catch
			{
				throw;
			}
			finally
			{
				dailyNAVRows = null;
				newRow = null;
				dailyNAVView = null;
			}
			return cNAVTable;
		}

		/// <summary>
		/// Sum of NAV over trailDays days starting at startDate: CNAV on the last day minus CNAV on
		/// the day before. Example: CNAV of 10, 20 and 30 on days 1 to 3; from day 2 for 2 days
		/// gives 30 - 10 = 20. A date outside the table counts as 0.
		/// </summary>
		private double GetCollectiveNAV(int trailDays, string startDate, DataTable cNAVTable)
		{
			double cNAV = 0.0;
			double cNAVFromDate = 0.0;
			double cNAVToDate = 0.0;
			DateTime tempDate = new DateTime(1900,1,1);
			string fromDate = "";
			string toDate = "";
			DataRow[] cNAVRows = null;

			try
			{
				tempDate = Convert.ToDateTime(startDate);
				tempDate = tempDate.AddDays(-1);
				// An empty table gives 0. When startDate is the table's first day, the day-before
				// lookup finds nothing and 0 is used, which is the running total before any day.
				if (cNAVTable.Rows.Count != 0)
				{
					fromDate = DateLibrary.ConvertDateToInternational(tempDate);
					cNAVRows = cNAVTable.Select("NAVDate = '" + fromDate + "'");
					if (cNAVRows.Length != 0)
					{
						cNAVFromDate = Convert.ToDouble(cNAVRows[0]["CNAV"]);
					}
					// Stepping trailDays on from the day before lands on the span's last day;
					// trailDays 0 lands on the same day and gives 0.
					tempDate = tempDate.AddDays(trailDays);
					toDate = DateLibrary.ConvertDateToInternational(tempDate);
					cNAVRows = cNAVTable.Select("NAVDate = '" + toDate + "'");
					if (cNAVRows.Length != 0)
					{
						cNAVToDate = Convert.ToDouble(cNAVRows[0]["CNAV"]);
					}
					cNAV = cNAVToDate - cNAVFromDate;
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				cNAVRows = null;
			}
			return cNAV;
		}

		#endregion
	}
}
