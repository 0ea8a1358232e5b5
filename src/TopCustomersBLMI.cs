/*
 * Returns top customer details by passing ProcessParameters to the data-access object for
 * VMGOLDMITOPCUSTOMERS. The object is created lazily and cached in a field, so later calls on the
 * same instance reuse it. Errors of the application's own Exception type are rethrown, and other
 * system exceptions are wrapped in that type with a message naming the method.
 */
using System;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.Exception;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class TopCustomersBLMI
    {

        /// <summary>
        /// Null until the first GetDetailData call; CreateDALInstance fills it and nothing resets
        /// it.
        /// </summary>
        IMIMiscellaneousDALMI iMIMiscellaneous = null;
        /// <summary>
        /// Stays null when the parameterless constructor is used, and in that case null is what
        /// reaches the factory.
        /// </summary>
        DataLib dataLibrary = null;


        /// <summary>
        /// defualt cons
        /// </summary>
        public TopCustomersBLMI()
    {
    }

        /// <summary>
    /// param cons
    /// </summary>
        public TopCustomersBLMI(DataLib dataLib)
    {
        dataLibrary = dataLib;
    }

        /// <summary>
    /// This used to get the top customer details
    /// </summary>
        /// <returns>return the top customer details</returns>
        public DataTable GetDetailData(ProcessParameters processParameters)
    {
            try
            {
                CreateDALInstance();
                // CreateDALInstance must run first, as it is the only place the field is set.
                return iMIMiscellaneous.GetDetailData(processParameters);
            }
        catch (Exception.Exception ex)
        {
            throw ex;
        }
        catch(System.Exception ex)
        {
                // The original message is appended to the text and the original exception is
                // passed along with it.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.TopCustomersBL.GetDetailData() " + ex.Message, ex);
            }
        }

        /// <summary>
    /// Used to create DAL instance
    /// </summary>
        private void CreateDALInstance()
    {
            try
            {
                // The null check means the factory is asked only once per instance, on the first
                // call.
                if (iMIMiscellaneous == null)
            {
                    iMIMiscellaneous = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.VMGOLDMITOPCUSTOMERS);
    }
        }
        catch (Exception.Exception ex)
        {
            throw ex;
        }
        catch (SystemException ex)
        {
            throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.TopCustomersBL.CreateDALInstance()" + ex.Message, ex);
        }
    }
    }
}
