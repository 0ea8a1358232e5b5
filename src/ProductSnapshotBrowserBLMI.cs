using Bralerio.Shared.DataAccess;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Description	 :  This file deals with all the task related to the ProductSnapshotBrowser in VMGOLD.
    /// </summary>
    public class ProductSnapshotBrowserBLMI
    {
        private IMIMiscellaneousDALMI iMIMiscellaneousDAL = null;
        private DataLib dataLibrary = null;

        public ProductSnapshotBrowserBLMI(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #region Public methods
        /// <summary>
      /// This function is used to fetch the data
      /// </summary>
      /// <param name="filterBy"> represents the values supplied by the user on the UI
      /// filterBy.Key= represents the filterby criteria on the UI</param>
        /// <returns>returns Data set based on the filter conditions</returns>
        public DataTable GetData(object filterBy)
        {
            // Any failure from the DAL is rethrown unchanged, keeping the original stack trace.
            try
            {
                CreateDALInstance();
                return iMIMiscellaneousDAL.GetData(filterBy);
            }
          catch
          {
              throw;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creates the product snapshot DAL lazily; the DataLib passed to the constructor is
        /// captured at that moment.
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                // The DAL is built once on first use and then reused for the life of this object,
                // so every later call goes to the same product snapshot DAL.
                if (iMIMiscellaneousDAL == null)
                    iMIMiscellaneousDAL = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary
                        , MIMiscellaneous.VMGOLDMIPRODUCTSNAPSHOT);
            }
            catch
            {
                throw;

            }
        }
        #endregion
       }

    }
