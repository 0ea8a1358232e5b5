/*
 * Reads policy alteration data and saves schedules through an MI miscellaneous DAL chosen by the
 * PolicyAlteration selector. The DAL is created once per instance on first use and cached in a
 * field. Both public methods call CreateDALInstance first and forward their argument unchanged.
 * Only DAL creation wraps framework exceptions.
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
    // Form/User Control:	- PolicyAlterationBLMI

    // Purpose		:	    - For PolicyAlterationBLMI.

    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public class PolicyAlterationBLMI
    {
        //Declaration Section
        private IMIMiscellaneousDALMI iMIMiscellaneous = null;
        private DataLib dataLibrary = null;

        public PolicyAlterationBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// Returns the DAL's table, and exceptions from the query itself are not wrapped here.
        /// </summary>
        public DataTable GetData(object filterBy)
        {
            CreateDALInstance();
            return iMIMiscellaneous.GetData(filterBy);

        }

        /// <summary>
        /// Takes a whole DataSet rather than a single table and passes it as is to the DAL's
        /// SaveData.
        /// </summary>
        public bool SaveData(DataSet scheduleDataset)
        {
            CreateDALInstance();
            return iMIMiscellaneous.SaveData(scheduleDataset);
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
                // Creates the DAL only while the field is null, so later calls reuse it.
                if (iMIMiscellaneous == null)
                    iMIMiscellaneous = Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF.MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.PolicyAlteration);
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                throw ex;
            }
            catch (SystemException ex)
            {
                // Framework errors are wrapped with the method name, and the original is kept as
                // the inner exception.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.PolicyAlterationBL. CreateDALInstance()" + ex.Message, ex);
            }
        }
    }
}//End of Namespace
