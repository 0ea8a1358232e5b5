/*
 * Loads upfront brokerage batch-edit rows through an IMFBrokerageDAL and saves edited data back.
 * On load it fills in a missing brokerage rate and calculation basis, then recomputes billed
 * brokerage and its difference before the rows are returned. GetData and GetDetailData both run
 * ModifyBatchEditDetail on the fetched table, which edits the rows in place, while SaveData passes
 * its DataSet straight to the data layer. Rate lookups go through CommonLibBL, built over the same
 * DataLib that the data-access factory receives. UpfrontBrokerageBatchEditBL creates one of these
 * per call.
 */
using System;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    class UpfrontBrokerageBatchEdit
    {

        #region Private Member
        /// <summary>
        /// Calculation basis codes found in the CalcOn column: 1 charges brokerage on the gross
        /// amount, 2 on the amount less the load.
        /// </summary>
        private const byte CALC_ON_GROSS = 1;
        private const byte CALC_ON_NETT_AMOUNT = 2;

        /// <summary>
        /// Shared by the data-access factory and CommonLibBL, so both work against the same data
        /// context.
        /// </summary>
        private DataLib dataLibrary = null;
        #endregion

        #region Constructor
        /// <summary>
        ///  Constructor
        /// </summary>
        internal UpfrontBrokerageBatchEdit(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion

        #region public Methods


        internal bool SaveData(DataSet masterTable)
        {
            IMFBrokerageDAL objIMFBrokerage = null;

            try
            {
                objIMFBrokerage = CreateDALInstance();
                // No recalculation happens on save; the rows are passed on with whatever values
                // they hold.
                return objIMFBrokerage.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFBrokerage = null;
            }

        }

        internal DataTable GetData(object filterBy)
        {
            DataTable dataTable = null;
            IMFBrokerageDAL objIMFBrokerage = null;
            try
            {
                objIMFBrokerage = CreateDALInstance();
                // The returned table is adjusted in place, so the caller receives the same
                // DataTable object with the computed columns filled.
                dataTable = objIMFBrokerage.GetData(filterBy);
                // Accounting specific adjustment can be made here
                ModifyBatchEditDetail(dataTable);

                return dataTable;
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFBrokerage = null;
            }
        }
        internal DataSet GetDetailData(object filterBy)
        {
            DataSet ds = null;
            IMFBrokerageDAL objIMFBrokerage = null;
            try
            {
                objIMFBrokerage = CreateDALInstance();
                // Only the table named UBBatchEditDetailData is adjusted. If the data set lacks
                // it, the name lookup gives null and the adjustment throws a
                // NullReferenceException.
                ds = objIMFBrokerage.GetDetailData(filterBy);
                // Accounting specific adjustment can be made here
                ModifyBatchEditDetail(ds.Tables["UBBatchEditDetailData"]);

                return ds;
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFBrokerage = null;
            }
        }
        /// <summary>
        /// A stored rate of zero in a row triggers a lookup of the offered rate and basis, which
        /// are written back to BrokRateOffe and CalcOn; a basis of zero then defaults to gross.
        /// Example: Amount 10000, TranLoadAmou 200, rate 1.5 and basis 2 set Amount Invested to
        /// 9800 and BrokBillAmou to 147, and with BrokCredAmou 100, BrokDiff becomes 47. On basis 1
        /// the same row bills 150.
        /// </summary>
        private void ModifyBatchEditDetail(DataTable brokerageBatchEditDetail)
        {



            double dMFBrokerageRate = 0;
            double dinvestedAmount = 0;
            double dBrokerageAmount = 0;
            double dLoadAmount = 0;
            double dBilledBrokerageAmount = 0;
            byte byBrokerageChargeOn = 0;
            CommonLibBL objCommonLibraryBL = null;
            DBParameters outDBParameters = null;
            try
            {
                // One CommonLibBL is created per call and reused for every row that needs a rate
                // lookup.
                objCommonLibraryBL = new CommonLibBL(dataLibrary);
                outDBParameters = new DBParameters();

                foreach (DataRow dr in brokerageBatchEditDetail.Rows)
                {

                    /// Retrieve MFBrokerage
                    dMFBrokerageRate = Convert.ToDouble(DBLibrary.IsNull(dr["BrokRateOffe"], typeof(double), 0));
                    byBrokerageChargeOn = Convert.ToByte(DBLibrary.IsNull(dr["CalcOn"], typeof(double), 0));

                    // Rows that already carry a nonzero rate keep their rate and basis, and only
                    // zero-rate rows call GetBrokerageOffered. Any of its inputs that cannot be
                    // converted, such as a DBNull, makes the whole method throw.
                    if (dMFBrokerageRate == 0)
                    {
                        outDBParameters = objCommonLibraryBL.GetBrokerageOffered(
                        Convert.ToDateTime(dr["TranDate"]),       //TranDate
                        Convert.ToInt32(dr["FundID"]),            //FundID
                        Convert.ToInt32(dr["TranTypeID"]),        //TranTypeID
                        Convert.ToDecimal(dr["Amount Invested"]),     //InvestedAmount
                        Convert.ToDecimal(dr["Units"]),           //SaleUnit      
                        Convert.ToInt32(dr["BrokFrom"]),      //BrokFrom
                        Convert.ToInt32(dr["BrokFromID"]),            //BrokFromID
                        Convert.ToInt32(dr["FoliID"])            // Folio ID                  
                        );

                        // Found the brokerage rate 
                        dMFBrokerageRate = Convert.ToDouble(outDBParameters.Item("BrokerageRate").Value);
                        byBrokerageChargeOn = Convert.ToByte(outDBParameters.Item("CalculateOn").Value);

                        // The looked-up values are written into the row, so the returned table
                        // shows the rate and basis that the amounts below were computed from.
                        dr["BrokRateOffe"] = dMFBrokerageRate;
                        dr["CalcOn"] = byBrokerageChargeOn;
                    }
                    // The amount for the calculation comes from Amount, while the rate lookup
                    // above used Amount Invested. For basis 2, Amount Invested is then overwritten
                    // with Amount minus the load.
                    dinvestedAmount = Convert.ToDouble(DBLibrary.IsNull(dr["Amount"], typeof(double)));
                    dLoadAmount = Convert.ToDouble(DBLibrary.IsNull(dr["TranLoadAmou"], typeof(double)));
                    dBilledBrokerageAmount = Convert.ToDouble(DBLibrary.IsNull(dr["BrokCredAmou"], typeof(double)));

                    //if no calculation basis is set, then bill brokerage on gross amount
                    if (byBrokerageChargeOn == 0)
                    {
                        // A zero basis is stored back as gross so that the row and the calculation
                        // agree.
                        byBrokerageChargeOn = CALC_ON_GROSS;
                        dr["CalcOn"] = byBrokerageChargeOn;
                    }

                    if (byBrokerageChargeOn == CALC_ON_NETT_AMOUNT)
                    {
                        dr["Amount Invested"] = dinvestedAmount - dLoadAmount;
                    }

                    if (byBrokerageChargeOn == CALC_ON_GROSS)
                    {
                        dBrokerageAmount = (dinvestedAmount * (dMFBrokerageRate / 100));
                    }
                    else if (byBrokerageChargeOn == CALC_ON_NETT_AMOUNT)
                    {
                        dBrokerageAmount = ((dinvestedAmount - dLoadAmount) * (dMFBrokerageRate / 100));
                    }
                    dr["BrokBillAmou"] = dBrokerageAmount;
                    // BrokDiff is the newly billed amount minus the amount already in
                    // BrokCredAmou; a negative value means less is billed now than was credited.
                    dr["BrokDiff"] = dBrokerageAmount - dBilledBrokerageAmount;

                
                }
            }
            catch 
            {

                throw;
            }
            finally
            {
                
            }
        }

        #endregion

        #region DAL Creation

        /// <summary>
        /// To return IMFBrokerageDAL
        /// </summary>
        /// <returns></returns>
        private IMFBrokerageDAL CreateDALInstance()
        {
            MFMiscellaneousDALFactory objDALFactory = null;
            IMFBrokerageDAL objIMFBrokerage = null;

            try
            {
                // Each call builds a new factory and requests the brokerage data access for
                // MFMiscellaneous.UpfrontBrokerageBatchEdit; nothing is cached between calls.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFBrokerage = objDALFactory.GetMFBrokerageDAL(MFMiscellaneous.UpfrontBrokerageBatchEdit);
                return objIMFBrokerage;
            }
            catch
            {
                throw;
            }
            finally
            {
                objDALFactory = null;
            }
        }

        #endregion
    }
    
}
