/*
 * Saves fund performance data through an IMIMiscellaneousDALMI taken from the static
 * MIMiscellaneousDALFactoryMI for the UpdateFundPerformance case. SaveData first calls
 * CreateDALInstance, which creates the data-access object only while the field is still null, so
 * one instance of this class reuses the same object on later saves. Application exceptions pass
 * through as they are. Any SystemException is wrapped in a
 * Bralerio.AppServices.Exception.Exception whose message carries a fixed method-naming prefix.
 */
using System;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;


namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpdateFundPerformanceBLMI
    {
        #region Private Member

        /// <summary>
        /// Filled lazily by CreateDALInstance and kept for the life of this instance; nothing shown
        /// resets it to null.
        /// </summary>
        private IMIMiscellaneousDALMI iMIMiscellaneous = null;
        /// <summary>
        /// Stays null when the parameterless constructor is used, and is then handed to the factory
        /// as it is.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateFundPerformanceBLMI()
        { }

        /// <summary>
        /// UpdateFundPerformanceBLMI Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpdateFundPerformanceBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Function to save fund performance data
        public bool SaveData(DataTable masterTable)
        {
            try
            {
                // CreateDALInstance must run first because it is the only place iMIMiscellaneous
                // is assigned; without it the field would still be null here.
                CreateDALInstance();
                return iMIMiscellaneous.SaveData(masterTable);
            }
            catch (Bralerio.AppServices.Exception.Exception dacException)
            {
                throw dacException;
            }
            catch (SystemException exception)
            {
                // The wrapper's message is the fixed prefix followed directly by the original
                // message with no separator, and the original exception is kept as the inner
                // exception.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.UpdateFundPerformanceBL.GetDetailData()" + exception.Message, exception);
            }
        }
        #endregion public Methods

        #region DAL Creation

        private void CreateDALInstance()
        {
            try
            {
                // Because of this null check the factory is consulted once per instance, and the
                // DataLib passed then is the one behind all later saves.
                if (iMIMiscellaneous == null)
                {
                    iMIMiscellaneous = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.UpdateFundPerformance);
                }
            }
            catch (Bralerio.AppServices.Exception.Exception dacException)
            {
                throw dacException;
            }
            catch (SystemException exception)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.UpdateFundPerformanceBL.CreateDALInstance()" + exception.Message, exception);
            }
        }

        #endregion
    }
}
