/*
 * Loads and saves special brokerage rows through the data-access object that the miscellaneous
 * factory returns for SPECIALBROKERAGE. GetData returns a DataTable for the caller's filter and
 * SaveData passes a DataTable through and returns the data layer's bool. Each call asks the
 * factory again, so the only shared state is the DataLib from the constructor.
 */
using Bralerio.Shared.DataAccess;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class SpecialBrokerageBL
    {
        DataLib dataLibrary = null;
        public SpecialBrokerageBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// No validation happens here; any error from the factory or the data layer is rethrown
        /// unchanged.
        /// </summary>
        public bool SaveData( DataTable masterTable )
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd=null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                return imfMiscDALExtnd.SaveData( masterTable );
            }
            catch
            {
                throw;
            }
            finally
            {
                imfMiscDALExtnd = null;
            }

        }

        public DataTable GetData( object filterBy )
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd=null;
            try
            {
                imfMiscDALExtnd = CreateDALInstance();
                return imfMiscDALExtnd.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                imfMiscDALExtnd = null;
            }
        }
        /// <summary>
        /// A factory is built per call and dropped after the lookup, and the returned object is not
        /// cached in a field.
        /// </summary>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended imfMiscDALExtnd = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory( dataLibrary );
                imfMiscDALExtnd = mfMiscDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.SPECIALBROKERAGE);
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
    }
}
