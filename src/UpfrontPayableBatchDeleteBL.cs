/*
 * Lists and saves upfront payable batch data for the batch delete case through an
 * IMFMiscellaneousDALExtended chosen with MFMiscellaneous.UpfrontPayableBatchDelete. Both public
 * methods call CreateDALInstance for a data-access object from a freshly built factory, make a
 * single call and return its result untouched. Only the DataLib is kept between calls, and errors
 * propagate with their original stack trace.
 */
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpfrontPayableBatchDeleteBL
    {
        #region Private Member

        /// <summary>
        /// Used only to build the data-access factory; set by the constructor.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// UpfrontPayableBatch Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpfrontPayableBatchDeleteBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Functions to Save
        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                objIMFMiscellaneous = CreateDALInstance();
                // Saving takes a DataTable here, while the matching update class saves a DataSet;
                // no rows are inspected or changed in this class.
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
        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                objIMFMiscellaneous = CreateDALInstance();
                // The filter is passed on as an untyped object, so its form is fixed by the data
                // layer.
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
                // Every call builds a new factory, and the UpfrontPayableBatchDelete selector
                // determines which extended data access is returned.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFMiscellaneous = objDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.UpfrontPayableBatchDelete);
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
