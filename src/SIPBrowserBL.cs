using System;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using System.Data;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Read-only browser over the SIPBROWSER DAL; it exposes no save method.
    /// </summary>
    public class SIPBrowserBL
    {
        #region Global Variables
        
        DataLib dataLibrary;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor used to initialie the object
        /// </summary>
        public SIPBrowserBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This function is used to fetch the data
        /// </summary>
        /// <param name="filterBy">represents the values supplied by the user on the UI
        /// filterBy.Key= represents the filterby criteria on the UI</param>
        /// <returns>Returns the dataset to which it fetches the data.</returns>
        public DataSet GetDetailData( object filterBy )
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                return imfMiscDALExtnd.GetDetailData( filterBy );
            }
            catch ( System.Exception )
            {
                throw;
            }
            finally 
            {
                imfMiscDALExtnd = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Function to create the DALextended object
        /// </summary>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                imfMiscDALExtnd = mfMiscDALFactory.
                    GetMFMiscellaneousDALExtended(
                    MFMiscellaneous.SIPBROWSER);
            }
            catch
            {
                throw;
            }
            finally
            {
                mfMiscDALFactory = null;
            }
            return imfMiscDALExtnd;
        }
        #endregion
    }
}
