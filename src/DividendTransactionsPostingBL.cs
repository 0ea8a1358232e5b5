/*
 * Public entry point for dividend posting. It forwards each call to the internal
 * DividendTransactionsPosting worker, building a new worker for each call from the stored DataLib.
 * GetDetailData returns dividend rows with ex-dividend NAV filled in. SaveData posts the selected
 * dividend to each folio and reports whether anything was saved.
 */
using System;
using System.Data;
using System.Data.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class DividendTransactionsPostingBL
    {

        #region Declaration Section
        DataLib dataLibrary = null;
        #endregion

        #region Constructor
        public DividendTransactionsPostingBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        #endregion

        #region Public Methods

        public DataSet GetDetailData(Object filterBy)
        {
            DataSet detailData = null;
            DividendTransactionsPosting divPosting = null;
            try
            {
                // A fresh worker per call means nothing from an earlier GetDetailData is carried
                // into SaveData; only the DataSet passed in links the two.
                divPosting = new DividendTransactionsPosting(dataLibrary);
                detailData = divPosting.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                divPosting = null;
            }
            return detailData;
        }

        public bool SaveData(DataSet detailData)
        {
            Boolean returnValue = false;
            DividendTransactionsPosting divPosting = null;
            try
            {
                divPosting = new DividendTransactionsPosting(dataLibrary);
                // true means at least one folio's transaction rows were sent to the DAL.
                returnValue = divPosting.SaveData(detailData);
            }
            catch
            {
                throw;
            }
            finally
            {
                divPosting = null;
            }
            return returnValue;
        }

        #endregion

    }
}
