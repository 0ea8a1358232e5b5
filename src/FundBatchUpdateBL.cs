/*
 * Reads and saves fund batch update detail as whole DataSets through the extended DAL interface.
 * That interface comes from MFMiscellaneousDALFactory.GetMFMiscellaneousDALExtended with the
 * FUNDBATCHUPDATE selector. GetDetailData and SaveData each build a new factory from the stored
 * DataLib, take a fresh DAL and forward their single argument, returning its result untouched.
 * Nothing is kept between calls, and each catch block rethrows, so failures surface to the caller
 * unchanged.
 */
#region NameSpace
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
#endregion


namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class FundBatchUpdateBL
    {
        DataLib dataLibrary = null;
        public FundBatchUpdateBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDALExtended iMFFundBatchUpdateDALExtended = null;
            try
            {
                iMFFundBatchUpdateDALExtended = this.CreateDALInstance();
                // Returns the DataSet the DAL builds for filterBy; a read followed by SaveData
                // runs on two separate DAL instances.
                return iMFFundBatchUpdateDALExtended.GetDetailData(filterBy);
            }
            catch
            {
                throw;

            }
            finally
            {
                iMFFundBatchUpdateDALExtended = null;
            }
        }

        public bool SaveData(DataSet detailData)
        {
            IMFMiscellaneousDALExtended iMFFundBatchUpdateDALExtended = null;
            try
            {
                iMFFundBatchUpdateDALExtended = this.CreateDALInstance();
                // detailData is passed whole to the DAL, which decides how its tables are written
                // and what the returned bool means.
                return iMFFundBatchUpdateDALExtended.SaveData(detailData);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFFundBatchUpdateDALExtended = null;
            }
        }

        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended iMFFundBatchUpdateDALExtended = null;
            MFMiscellaneousDALFactory dalFactory = null;
            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // The extended getter yields the IMFMiscellaneousDALExtended type, whose
                // DataSet-based GetDetailData and SaveData the public methods call.
                iMFFundBatchUpdateDALExtended = dalFactory.GetMFMiscellaneousDALExtended
                    (MFMiscellaneous.FUNDBATCHUPDATE);
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
            return iMFFundBatchUpdateDALExtended;
        }
    }
}
