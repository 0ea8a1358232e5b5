/*
 * Reads and saves upfront payable batch edits through an IMFMiscellaneousDALExtended obtained for
 * MFMiscellaneous.UpfrontPayableBatchEdit. GetData returns a single table and GetDetailData a
 * whole data set, each from a filter object, and SaveData sends a DataSet back. Each method first
 * calls CreateDALInstance for a data-access object from a new factory over the stored DataLib. No
 * result is changed on the way through, and exceptions are rethrown unchanged.
 */
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpfrontPayableBatchUpdateBL
    {
        #region Private Member

        /// <summary>
        /// Set once in the constructor and passed to every factory this class creates.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// UpfrontPayableBatch Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpfrontPayableBatchUpdateBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Function to Save data
        public bool SaveData(DataSet masterTable)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                objIMFMiscellaneous = CreateDALInstance();
                // The DataSet goes to the data layer as given; no values are computed here, unlike
                // the upfront brokerage batch edit path.
                return objIMFMiscellaneous.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFMiscellaneous = null;
            }
        }
        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                objIMFMiscellaneous = CreateDALInstance();
                // Detail data arrives as a DataSet and is returned exactly as the data layer built
                // it.
                return objIMFMiscellaneous.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFMiscellaneous = null;
            }
        }

        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                objIMFMiscellaneous = CreateDALInstance();
                // Uses the same kind of data-access object as GetDetailData, differing only in
                // calling GetData and returning one DataTable.
                return objIMFMiscellaneous.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFMiscellaneous = null;
            }
        }
        #endregion

        #region DAL Creation

        /// <summary>
        /// To return IMFMiscellaneousDALExtended
        /// </summary>
        /// <returns></returns>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;
            MFMiscellaneousDALFactory objDALFactory = null;

            try
            {
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // The selector here is MFMiscellaneous.UpfrontPayableBatchEdit; changing it
                // redirects all three public methods.
                objIMFMiscellaneous = objDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.UpfrontPayableBatchEdit);
                return objIMFMiscellaneous;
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
