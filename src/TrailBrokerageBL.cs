/*
 * Reads and saves trail brokerage data through an IMFBrokerageDAL that the miscellaneous factory
 * returns for TRAILBROKERAGE. SaveData takes a DataSet, GetDetailData returns a DataSet and
 * GetData a DataTable, each passing the caller's argument through unchanged. Every method gets its
 * own data-access object through CreateDALInstance, so calls are independent and can come in any
 * order.
 */
using Bralerio.Shared.DataAccess;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class TrailBrokerageBL
    {
        /// <summary>
        /// Given to the factory on each call and never changed after construction.
        /// </summary>
        DataLib dataLibrary=null;
        /// <summary>
        /// Constructor
        /// </summary>
        public TrailBrokerageBL( DataLib dataLib )
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// Returns the data layer's bool as is; exceptions from the data layer are rethrown
        /// unchanged.
        /// </summary>
        public bool SaveData( DataSet masterTable )
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            try
            {
                imfBrokerageDAL = CreateDALInstance();
                return imfBrokerageDAL.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                imfBrokerageDAL = null;
            }

        }
        public DataSet GetDetailData( object filterBy )
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            try
            {
                imfBrokerageDAL = CreateDALInstance();
                // Same filter pass-through as GetData, but returns the whole DataSet from the data
                // layer.
                return imfBrokerageDAL.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                imfBrokerageDAL = null;
            }
        }

        public DataTable GetData( object filterBy )
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            try
            {
                imfBrokerageDAL = CreateDALInstance();
                return imfBrokerageDAL.GetData(filterBy);

            }
            catch
            {
                throw;
            }
            finally
            {
                imfBrokerageDAL = null;
            }
        }
        private IMFBrokerageDAL CreateDALInstance()
        {
            IMFBrokerageDAL imfBrokerageDAL = null;
            MFMiscellaneousDALFactory mfMiscDALFactory = null;
            try
            {
                mfMiscDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // Uses GetMFBrokerageDAL rather than GetMFMiscellaneousDALExtended, so this class
                // works with the brokerage interface.
                imfBrokerageDAL = mfMiscDALFactory.
                    GetMFBrokerageDAL( MFMiscellaneous.TRAILBROKERAGE );
                    
                
            }
            catch
            {
                throw;
            }
            finally 
            {
                mfMiscDALFactory = null;
            }
            return imfBrokerageDAL;


        }

    }
}
