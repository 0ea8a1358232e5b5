/*
 * Serves as the public entry point for upfront brokerage reconciliation and creates a new internal
 * UpfrontBrokerageReconcillation over the stored DataLib for each call. GetData returns the table
 * after that class has filled in missing billed brokerage. SaveData forwards the DataSet
 * unchanged, and exceptions are rethrown as they are.
 */
using Bralerio.Shared.DataAccess;

using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpfrontBrokerageReconcillationBL
    {
        #region Private Member

        /// <summary>
        /// Set once by the constructor and handed to every helper created below.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// UpfrontBrokerage Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpfrontBrokerageReconcillationBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Functions to update
        public bool SaveData(DataSet masterTable)
        {
            UpfrontBrokerageReconcillation objUpfrontBrokerageReconcillation = null;

            try
            {
                objUpfrontBrokerageReconcillation = new UpfrontBrokerageReconcillation(dataLibrary);
                return objUpfrontBrokerageReconcillation.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                objUpfrontBrokerageReconcillation = null;
            }
        }
        public DataTable GetData(object filterBy)
        {
            UpfrontBrokerageReconcillation objUpfrontBrokerageReconcillation = null;
            DataTable dtReconcillation = null;
            try
            {
                objUpfrontBrokerageReconcillation = new UpfrontBrokerageReconcillation(dataLibrary);
                // By this point, unbilled rows with a nonzero rate and a basis of 1 or 2 already
                // carry a computed BrokBillAmou.
                dtReconcillation = objUpfrontBrokerageReconcillation.GetData(filterBy);
                return dtReconcillation;
            }
            catch
            {
                throw;
            }
            finally
            {
                objUpfrontBrokerageReconcillation = null;
            }
        }
        #endregion
    }
}
