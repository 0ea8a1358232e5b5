/*
 * Forwards NAV history detail requests to an MI miscellaneous DAL chosen by the NAVHistory
 * selector. The DAL is created on first use and kept in a field for later calls on the same
 * instance. GetDetailData goes through CreateDALInstance first, because the field starts null.
 * Framework exceptions are wrapped in the application exception type with the failing method
 * named, and application exceptions are rethrown.
 */
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{

    //Referenced Namespace
    using System;
    using System.Data;
    
    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    using Bralerio.Shared.DataAccess;
    using Bralerio.Shared.VMGold.MF;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Form/User Control:	- NAVHistoryBLMI

    // Purpose		:	    - For NAV History.

    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public class NAVHistoryBLMI
    {
        //Declaration Section
        private IMIMiscellaneousDALMI iMIMiscellaneous = null;
        private DataLib dataLibrary = null;

        /// <summary>
        /// Leaves dataLibrary null, so the factory call in CreateDALInstance receives a null
        /// DataLib.
        /// </summary>
        public NAVHistoryBLMI()
        {
        }
        public NAVHistoryBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// Returns the DAL's DataSet as is, and filterBy is passed through without being read here.
        /// </summary>
        public DataSet GetDetailData(object filterBy)
        {
            try
            {
                CreateDALInstance();
                return iMIMiscellaneous.GetDetailData(filterBy);
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                throw ex;
            }
            catch (SystemException ex)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.NAVHistoryBL.GetDetailData()" + ex.Message, ex);
            }
        
        }

        ///	<summary>
        ///	This is a method CreateDALInstance, for Creating DAL Instance.
        ///	</summary>
        ///	<param name="None">This Method accepts No Parameter.</param> 
        ///	<return>It returns None.</return>
        private void CreateDALInstance()
        {
            try
            {
                // The null check lets the factory run only once per instance. After a failure the
                // field stays null, so the next call tries again.
                if (iMIMiscellaneous == null)
                {
                    iMIMiscellaneous = Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF.MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.NAVHistory);
                }
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                throw ex;
            }
            catch (SystemException ex)
            {
                // Framework errors raised while building the DAL are wrapped with this method's
                // name in the message, with the original kept as the inner exception.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.NAVHistoryBL.CreateDALInstance()" + ex.Message, ex);
            }
        }

    }
}
