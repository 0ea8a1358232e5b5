/*
 * Fetches upfront brokerage reconciliation rows through an IMFBrokerageDAL, fills in billed
 * brokerage for rows that have none, and saves reconciled data back. GetData runs
 * ModifyReconcillationDetail on the fetched table. That method parses a combined rate-and-basis
 * string from each unbilled row and writes the rate and the computed amount into the row in place.
 * SaveData forwards its DataSet without changes, and each data-layer call gets its own factory
 * built over the stored DataLib.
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
    class UpfrontBrokerageReconcillation
    {

        #region Private Member
        /// <summary>
        /// Basis codes carried after the tilde in BrokerageRate: 1 for gross, 2 for the amount less
        /// the load.
        /// </summary>
        private const byte CALC_ON_GROSS = 1;
        private const byte CALC_ON_NETT_AMOUNT = 2;

        private DataLib dataLibrary = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        internal UpfrontBrokerageReconcillation(Bralerio.Shared.DataAccess.DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion

        #region public Methods


        public bool SaveData(DataSet masterTable)
        {
            IMFBrokerageDAL objIMFBrokerage = null;

            try
            {
                objIMFBrokerage = CreateDALInstance();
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

        public DataTable GetData(object filterBy)
        {
            IMFBrokerageDAL objIMFBrokerage = null;
            DataTable dataTable = null;
            try
            {
                objIMFBrokerage = CreateDALInstance();
                // The table is edited in place and the same object is returned.
                dataTable = objIMFBrokerage.GetData(filterBy);
                // Accounting specific adjustment can be made here
                ModifyReconcillationDetail(dataTable);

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
        /// <summary>
        /// Only rows whose BrokBillAmou is zero are touched. BrokerageRate holds rate and basis
        /// joined by a tilde, such as 2~1; with Amount Invested 5000 that sets BrokRate to 2 and
        /// BrokBillAmou to 100, while 2~2 with a load of 300 gives 94. A value without a tilde
        /// makes the second index fail, and a zero rate leaves the row unchanged.
        /// </summary>
        private void ModifyReconcillationDetail(DataTable reconcillationDetail)
        {



            double dMFBrokerageRate = 0;
            double dinvestedAmount = 0;
            double dLoadAmount = 0;
            byte byBrokerageChargeOn = 0;
            string[] strMFRate;

            try
            {
                foreach (DataRow dr in reconcillationDetail.Rows)
                {
                    /// Retrieve MFBrokerage
                    if (Convert.ToDouble(DBLibrary.IsNull(dr["BrokBillAmou"], typeof(double))) == 0)
                    {
                        strMFRate = dr["BrokerageRate"].ToString().Split('~');
                        dMFBrokerageRate = Convert.ToDouble(strMFRate[0]);
                        byBrokerageChargeOn = Convert.ToByte(strMFRate[1]);

                        if (dMFBrokerageRate != 0)
                        {
                            dinvestedAmount = Convert.ToDouble(DBLibrary.IsNull(dr["Amount Invested"], typeof(double)));
                            dLoadAmount = Convert.ToDouble(DBLibrary.IsNull(dr["TranLoadAmou"], typeof(double)));
                            dr["BrokRate"] = dMFBrokerageRate;

                            // A basis other than 1 or 2 still sets BrokRate but leaves
                            // BrokBillAmou at zero.
                            if (byBrokerageChargeOn == CALC_ON_GROSS)
                            {
                                dr["BrokBillAmou"] = dinvestedAmount * (dMFBrokerageRate / 100);
                            }
                            else if (byBrokerageChargeOn == CALC_ON_NETT_AMOUNT)
                            {
                                dr["BrokBillAmou"] = (dinvestedAmount - dLoadAmount) * (dMFBrokerageRate / 100);
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                strMFRate = null;
            }
        }

        #endregion

        #region Private Method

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
                // Selects the reconciliation brokerage data access through
                // MFMiscellaneous.upFrontBrokerageReconcillation; a new factory is built each
                // time.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFBrokerage = objDALFactory.GetMFBrokerageDAL(MFMiscellaneous.upFrontBrokerageReconcillation);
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
