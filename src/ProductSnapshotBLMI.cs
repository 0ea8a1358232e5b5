/*
 * Turns one product's raw report data into the tables that a product snapshot report binds to.
 * GetDetailData gets a DAL object lazily through the factory, fetches a DataSet of named source
 * tables and hands it to ProcessData, which builds a new DataSet with six tables: basic data,
 * features, charges, benefits, terms and boundary conditions. Most source tables are read from
 * their first row only and pivoted into label/value pairs. The charge tables are flattened into
 * preformatted, space-aligned text blocks. ProcessBasicData must run before the feature and charge
 * steps, because it sets the health and ULIP flags those steps read.
 */
using System;
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Represents the Business Logic Layer class to retrieve product data
    /// </summary>
    public class ProductSnapshotBLMI
    {
        //IMIMiscellaneousDAL variable holds instance of IMIMiscellaneousDAL object
        IMIMiscellaneousDALMI iMIMiscellaneousDAL = null;

        //DataLib variable holds instance of DataLib object
        DataLib dataLibrary = null;
        /// <summary>
        /// isHealthPlan and isULIPPlan start as true and are overwritten by ProcessBasicData from
        /// the product's first row. ProcessFeatureData reads the health flag to decide whether
        /// health features are listed. ProcessChargesData reads the ULIP flag to decide whether the
        /// fund management, premium allocation and policy administration charges appear. They are
        /// instance fields, so their values stay on the object between calls.
        /// </summary>
        bool isHealthPlan = true ;
        bool isULIPPlan = true;

        /// <summary>
        /// Constructor of ProductSnapshot_BLMI. It initializes the objects
        /// </summary>
        /// <param name="datalib">DataLibrary object</param>
        public ProductSnapshotBLMI(DataLib datalib)
        {
            // The DataLib is only stored here. It is passed to the DAL factory on the first
            // GetDetailData call and is not used directly by this class otherwise.
            dataLibrary = datalib;
        }
        /// <summary>
        /// To Get the Data for ProductSnapShot Report
        /// </summary>
        /// <param name="filterBy">Dataset object having different criteria for filtering data which are required for SP call</param>
        /// <returns>Dataset object having product details</returns>
        public DataSet GetDetailData(object filterBy)
        {
            // The steps run in a fixed order: the DAL is created or reused first, its
            // GetDetailData supplies the raw DataSet, and ProcessData builds the report DataSet
            // from it. filterBy is passed to the DAL unchanged.
            DataSet dsProductDetail = null;

            try
            {
                //create instance of DAL
                CreateDALInstance();

                //calling method of DAL which will return dataset with different tables
                dsProductDetail = iMIMiscellaneousDAL.GetDetailData(filterBy);

                //call method to copy the contents of one dataset into another dataset, with defining new tables and columns
                return ProcessData(dsProductDetail);

            }
            catch (System.Exception)
            {
                // A bare throw rethrows the original exception with its stack trace intact. The
                // processing methods in this class use the same pattern and neither wrap nor log
                // errors, so the caller sees data-access and conversion failures as they arose.
                throw;
            }
        }
        /// <summary>
        /// Creates Instance of the DAL class
        /// </summary>
        private void CreateDALInstance()
        {
            // The DAL object is built once per instance, with the ProductSnapshot selector and the
            // stored DataLib, and is reused on later calls. Repeated report requests through the
            // same object therefore share one DAL instance.
            try
            {
                //Use DALFactory class to create instance of DAL class
                if (this.iMIMiscellaneousDAL == null)
                    this.iMIMiscellaneousDAL = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.ProductSnapshot);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method copies content of one dataSet into another dataset, with defining new tables with new columns
        /// The reason for this is: It will not be possible to map the table names and field names of this dataset, with report file
        /// So this method copies content of one dataset into another dataset, with defining new tables with new columns, which can be 
        /// mapped with report file, and they will not be visible to user
        /// </summary>
        /// <param name="dsProductDetail">Dataset object containing product details </param>
        /// <returns>DataSet objecth having product details</returns>
        private DataSet ProcessData(DataSet dsProductDetail)
        {
            // The result is a new DataSet named "ProductSnapShot" holding six tables named
            // ProductData, FeatureData, ChargesData, BenefitData, TermsData and BoundaryData,
            // added in that order.
            DataSet dsProductSnapShot = new DataSet("ProductSnapShot");
            // ProcessBasicData runs first because it sets isHealthPlan and isULIPPlan, which the
            // feature and charge steps read. If a source table name is absent, the
            // DataTableCollection indexer returns null, and the processing method that receives it
            // fails with a NullReferenceException.
            try
            {
                //create data table for Product Data
                dsProductSnapShot.Tables.Add(ProcessBasicData(dsProductDetail.Tables["ProductData"]));
                //create data table for  feature Data
                dsProductSnapShot.Tables.Add(ProcessFeatureData(dsProductDetail.Tables["FeatureData"], dsProductDetail.Tables["HealthFeatureData"],dsProductDetail.Tables["RiderData"]));
                //create data table for Charges Data
                dsProductSnapShot.Tables.Add(ProcessChargesData(dsProductDetail.Tables["FundManagementCharges"], dsProductDetail.Tables["PremiumAllocationCharges"], dsProductDetail.Tables["PolicyAdminCharges"], dsProductDetail.Tables["OtherCharges"]));
                //create data table for Benefit Data
                dsProductSnapShot.Tables.Add(ProcessBenefitData(dsProductDetail.Tables["BenefitData"]));
                //create data table for Terms Data
                dsProductSnapShot.Tables.Add(ProcessTermsData(dsProductDetail.Tables["TermsData"]));
                //create data table for Boundary Data
                dsProductSnapShot.Tables.Add(ProcessBoundaryData(dsProductDetail.Tables["BoundaryData"]));
            }
            catch (System.Exception)
            {
                throw;
            }

            return dsProductSnapShot;
        }

        /// <summary>
        /// Builds a one-row header table from the first row of productData only. Further rows are
        /// ignored, and an empty table throws on Rows[0]. As a side effect it sets the two plan
        /// flags that the later steps depend on.
        /// </summary>
        private DataTable ProcessBasicData(DataTable productData)
        {
            DataTable basicData = new DataTable("ProductData");
            try
            {
                basicData.Columns.Add("Product Code", typeof(string));
                basicData.Columns.Add("Product Name", typeof(string));
                basicData.Columns.Add("Insurer", typeof(string));
                basicData.Columns.Add("Inception Date", typeof(string));
                basicData.Columns.Add("Status", typeof(string));
                basicData.Columns.Add("BrocName", typeof(string));
                string sDate = "";
                string status = "";
                string brocName="";
                // A null or DBNull StarDate leaves the inception date as an empty string instead
                // of failing the conversion. Otherwise the date is formatted with the pattern
                // dd/MMM/yyyy, whose month name and separator follow the current culture.
                if (productData.Rows[0]["StarDate"] != null && productData.Rows[0]["StarDate"] != System.DBNull.Value)
                {

                    sDate = Convert.ToDateTime(productData.Rows[0]["StarDate"]).ToString("dd/MMM/yyyy");
                }
                // A present EffeDate makes the status "Discontinued from " followed by that date
                // in the same pattern. A blank EffeDate gives "In Force".
                if (productData.Rows[0]["EffeDate"] != null && productData.Rows[0]["EffeDate"] != System.DBNull.Value)
                {
                    status = "Discontinued from " + Convert.ToDateTime(productData.Rows[0]["EffeDate"]).ToString("dd/MMM/yyyy");
                }
                else {
                    status = "In Force";
                
                }
                // Convert.ToString turns DBNull into an empty string, so a missing BrocName yields
                // "" rather than an exception.
                brocName = Convert.ToString(productData.Rows[0]["BrocName"]);

                // Values go in the column order defined above. ToString on a DBNull code, name or
                // insurer also produces an empty string.
                basicData.Rows.Add(new object[] { productData.Rows[0]["ProdCode"].ToString(),
                        productData.Rows[0]["ProdName"].ToString(),
                        productData.Rows[0]["InsuName"].ToString(), sDate, status,brocName});
                // Convert.ToBoolean throws InvalidCastException on DBNull, so both flag columns
                // must hold values. A failure here propagates out of GetDetailData and no DataSet
                // is returned.
                isHealthPlan = Convert.ToBoolean(productData.Rows[0]["IsHealthPlan"]);
                isULIPPlan = Convert.ToBoolean(productData.Rows[0]["IsULIPPlan"]);
            }
            catch (System.Exception)
            {
                throw;
            }

            return basicData;
        }

        /// <summary>
        /// Builds the feature list as Features/Data pairs. Health features come first when
        /// isHealthPlan is true, followed by the general features. Each value is taken from the
        /// first row of its table, and the ProdID column is skipped. The rider names are joined
        /// into one string, which replaces the value of the "Riders Available" column.
        /// </summary>
        private DataTable ProcessFeatureData(DataTable featureData, DataTable healthFeatureData ,DataTable riderData)
        {
            string riders = "";
            DataRow rw=null;
            DataTable dtFeatures = new DataTable("FeatureData");
            try
            {
                dtFeatures.Columns.Add("Features", typeof(string));
                dtFeatures.Columns.Add("Data", typeof(string));
                // With no rider rows the text is "". A single rider appears without a number.
                // Several riders are numbered one per line, for example riders A, B and C give "1)
                // A\n2) B\n3) C". The numbers come from i + 1, so they follow the row order of
                // riderData.
                for (int i = 0; i < riderData.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        if (riderData.Rows.Count == 1)
                        {
                            riders = Convert.ToString(riderData.Rows[i]["RideName"]);
                        }
                        else
                        {
                            riders = "1) " + Convert.ToString(riderData.Rows[i]["RideName"]);
                        }
                    }
                    else
                    {
                        riders = riders + "\n" + Convert.ToString(i + 1) + ") " + Convert.ToString(riderData.Rows[i]["RideName"]);
                    }
                }

                // healthFeatureData is read only when isHealthPlan is true. When it is read, it
                // needs at least one row, because every value comes from Rows[0].
                if (isHealthPlan)
                {
                    foreach (DataColumn column in healthFeatureData.Columns)
                    {
                        if (column.ColumnName != "ProdID")
                        {
                            rw = dtFeatures.NewRow();
                            rw["Features"] = column.ColumnName;
                            rw["Data"] = healthFeatureData.Rows[0][column.ColumnName];
                            dtFeatures.Rows.Add(rw);
                        }
                    }
                }

                // The column order of featureData sets the row order in the output. The stored
                // value of "Riders Available" is replaced by the joined rider names. If
                // featureData has no column with that name, the rider text does not appear at all.
                foreach (DataColumn column in featureData.Columns)
                {
                    if (column.ColumnName != "ProdID")
                    {
                        rw = dtFeatures.NewRow();

                        rw["Features"] = column.ColumnName;
                        if (column.ColumnName == "Riders Available")
                        {
                            rw["Data"] = riders;
                        }
                        else
                        {
                            rw["Data"] = featureData.Rows[0][column.ColumnName];
                        }
                        dtFeatures.Rows.Add(rw);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return dtFeatures;
        }



        /// <summary>
        /// Assembles charge entries in a fixed order: fund management, premium allocation, policy
        /// administration, guarantee, surrender and miscellaneous. Each entry is a ChargeType, a
        /// Charge text and a RowID. An entry is added only when its Charge text is non-blank, and
        /// RowID counts only the added entries, so the letters AssignText attaches stay
        /// consecutive. The first three kinds are built only when isULIPPlan is true.
        /// </summary>
        private DataTable ProcessChargesData(DataTable fmChargesData, DataTable alloChargesData, DataTable adminChargesData, DataTable otherChargesData)
        {
            DataRow rwCharges1 = null;
            DataRow rwCharges2 = null;
            DataTable dTable = null;
            //order of charges : 1- Fund Management Charges, 2- Premium Allocation Charges, 3- Policy Administration Charges, 4- Guarantee Charges, 
            //                   5- Surrender Charges and  6- Miscellaneous Charges
            DataTable chargesDetail = new DataTable("ChargesData");
            // charTerm is the running RowID. It can reach at most 6, because fund management uses
            // one ID for its two rows, so it stays within the six letters GetIndexTable provides.
            byte charTerm = 0;

            try
            {
                chargesDetail.Columns.Add("ChargeType", typeof(string));
                chargesDetail.Columns.Add("Charge", typeof(string));
                chargesDetail.Columns.Add("RowID", typeof(byte));
                
                if (isULIPPlan)
                {
                    //First row for fund management charge
                    dTable = GetFundManaCharTable(fmChargesData);
                    // Fund management produces two rows that share one RowID: a heading row with
                    // "Fund", 17 spaces and "Charge", and a row holding the aligned fund list.
                    // GetFundManaCharTable returns exactly one row, so each loop body runs once.
                    rwCharges1 = chargesDetail.NewRow();
                    for (int i = 0; i < dTable.Rows.Count; i++)
                    {
                        rwCharges1["ChargeType"] = "Fund Management Charges";
                        rwCharges1["Charge"] = "Fund" + new String(' ', 17) + "Charge";
                    }

                    rwCharges2 = chargesDetail.NewRow();
                    for (int i = 0; i < dTable.Rows.Count; i++)
                    {
                        rwCharges2["ChargeType"] = "Fund Management Charges";
                        rwCharges2["Charge"] = dTable.Rows[i]["FM Charges"];
                    }
                    // The pair is added only when the fund list is non-blank. With no funds in
                    // fmChargesData the text is "", both rows are dropped together and charTerm
                    // does not advance.
                    if (rwCharges2["Charge"] != System.DBNull.Value && rwCharges2["Charge"].ToString().Trim() != "")
                    {
                        charTerm++;
                        // The chained assignment gives both rows the same RowID, so AssignText
                        // prefixes both with the same letter.
                        rwCharges1["RowID"] = rwCharges2["RowID"] = charTerm;
                        chargesDetail.Rows.Add(rwCharges1);
                        chargesDetail.Rows.Add(rwCharges2);
                    }


                    //Second row for premium allocation charges
                    dTable = GetPremAllocCharTable(alloChargesData);
                    // The single text block from GetPremAllocCharTable becomes one entry. It is
                    // added only when the block is non-blank, which happens when allocChargesData
                    // has no rows.
                    rwCharges1 = chargesDetail.NewRow();
                    for (int i = 0; i < dTable.Rows.Count; i++)
                    {
                        rwCharges1["ChargeType"] = "Premium Allocation Charges";
                        rwCharges1["Charge"] = dTable.Rows[i]["Allocation Charges"];
                    }
                    if (rwCharges1["Charge"] != System.DBNull.Value && rwCharges1["Charge"].ToString().Trim() != "")
                    {
                        charTerm++;
                        rwCharges1["RowID"] = charTerm;
                        chargesDetail.Rows.Add(rwCharges1);
                    }
                    //Third row for Policy Administration Charges
                    dTable = GetPoliAdminCharTable(adminChargesData);
                    // Policy administration follows the same rule: one entry built from the
                    // GetPoliAdminCharTable block, added only when that block is non-blank.
                    rwCharges1 = chargesDetail.NewRow();
                    for (int i = 0; i < dTable.Rows.Count; i++)
                    {
                        rwCharges1["ChargeType"] = "Policy Administration Charges";                        
                        rwCharges1["Charge"] = dTable.Rows[i]["Admin Charges"];
                    }
                    if (rwCharges1["Charge"] != System.DBNull.Value && rwCharges1["Charge"].ToString().Trim() != "")
                    {
                        charTerm++;
                        rwCharges1["RowID"] = charTerm;
                        chargesDetail.Rows.Add(rwCharges1);
                    }
                }
                
                // Guarantee, surrender and miscellaneous charges come from otherChargesData for
                // every plan type. If that table has several rows, each loop overwrites the row's
                // values, so the last row wins. With no rows the Charge value stays DBNull and the
                // entry is skipped.
                rwCharges1 = chargesDetail.NewRow();  
                for (int i = 0; i < otherChargesData.Rows.Count; i++)
                {
                    rwCharges1["ChargeType"] = "Guarantee Charges";
                    rwCharges1["Charge"] = otherChargesData.Rows[i]["GuarChar"];
                }
                // For example, a non-ULIP plan with only a surrender charge gets one row with
                // RowID 1, which AssignText later shows as "[A] Surrender Charges".
                if (rwCharges1["Charge"] != System.DBNull.Value && rwCharges1["Charge"].ToString().Trim() != "")
                {
                    charTerm++;
                    rwCharges1["RowID"] = charTerm;
                    chargesDetail.Rows.Add(rwCharges1);
                }

                rwCharges1 = chargesDetail.NewRow();  
                for (int i = 0; i < otherChargesData.Rows.Count; i++)
                {
                    rwCharges1["ChargeType"] = "Surrender Charges";
                    rwCharges1["Charge"] = otherChargesData.Rows[i]["SurrChar"];
                }
                if (rwCharges1["Charge"] != System.DBNull.Value && rwCharges1["Charge"].ToString().Trim() != "")
                {
                    charTerm++;
                    rwCharges1["RowID"] = charTerm;
                    chargesDetail.Rows.Add(rwCharges1);
                }

                rwCharges1 = chargesDetail.NewRow();  
                for (int i = 0; i < otherChargesData.Rows.Count; i++)
                {
                    rwCharges1["ChargeType"] = "Miscellaneous Charges";
                    rwCharges1["Charge"] = otherChargesData.Rows[i]["MiscChar"];
                }
                if (rwCharges1["Charge"] != System.DBNull.Value && rwCharges1["Charge"].ToString().Trim() != "")
                {
                    charTerm++;
                    rwCharges1["RowID"] = charTerm;
                    chargesDetail.Rows.Add(rwCharges1);
                }

                // Letters are attached only after every entry has been added, when the RowIDs are
                // final. An empty table skips the lookup table altogether.
                if (chargesDetail.Rows.Count > 0)
                {
                    AssignText(chargesDetail);
                }

                
            }
            catch (System.Exception)
            {
                throw;
            }

            return chargesDetail;
        }

        /// <summary>
        /// Prefixes each ChargeType with the bracketed letter for its RowID. For example, RowID 2
        /// turns "Premium Allocation Charges" into "[B] Premium Allocation Charges". The RowIDs set
        /// in ProcessChargesData lie in 1 to 6, so Select finds a match and the [0] index stays in
        /// range.
        /// </summary>
        private void AssignText(DataTable chargesTable)
        {
            DataTable indexTable = null;
            
            try
            {
                indexTable = GetIndexTable();
                foreach (DataRow row in chargesTable.Rows)
                {
                    row["ChargeType"] = indexTable.Select("RowID = " + row["RowID"])[0]["IndexText"] + " " + row["ChargeType"];                    
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a fresh lookup table on each call, mapping RowID 1 to 6 onto the letters [A] to
        /// [F].
        /// </summary>
        private DataTable GetIndexTable()
        {
            DataTable indexTable = null;

            try
            {
                indexTable = new DataTable();
                indexTable.Columns.Add("RowID", typeof(byte));
                indexTable.Columns.Add("IndexText", typeof(string));

                indexTable.Rows.Add(1, "[A]");
                indexTable.Rows.Add(2, "[B]");
                indexTable.Rows.Add(3, "[C]");
                indexTable.Rows.Add(4, "[D]");
                indexTable.Rows.Add(5, "[E]");
                indexTable.Rows.Add(6, "[F]");
                return indexTable;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Turns the fund list into one aligned text block, with one line per fund: short name,
        /// padding, then the charge. The charge is shown as a two-decimal percentage, or "-" when
        /// null. Lines follow the DefaultView order, so any sort or filter set on that view
        /// applies.
        /// </summary>
        private DataTable GetFundManaCharTable(DataTable chargesTable)
        {
            DataRow rwCharges = null;
            DataTable newChargesTable = null;
            //Hold the temp value
            string tempValue = "";
            string tempText = "";
            string chargeText = "";
            try
            {
                newChargesTable = new DataTable("FMChargeInfo");
                newChargesTable.Columns.Add("FM Charges", typeof(string));

                //Copt the Fund Management charges to the new charges table
                for (int i = 0; i < chargesTable.DefaultView.Count; i++)
                {
                    tempText = chargesTable.DefaultView[i]["FundShorName"].ToString();
                    if (chargesTable.DefaultView[i]["Charges"] == null || chargesTable.DefaultView[i]["Charges"] == System.DBNull.Value)
                    {
                        chargeText = "-";
                    }
                    else
                    {
                        // The "0.00" format rounds to two decimals, so 1.349 becomes "1.35%". The
                        // decimal separator follows the current culture.
                        chargeText = Convert.ToDouble(chargesTable.DefaultView[i]["Charges"]).ToString("0.00") + "%";
                    }
                    tempValue = tempValue + tempText + new String(' ', 27 - chargeText.Length - tempText.Length) + chargeText + "\n";
                }
                // The result always has one row, holding "" when chargesTable has no rows.
                rwCharges = newChargesTable.NewRow();
                rwCharges["FM Charges"] = tempValue;
                newChargesTable.Rows.Add(rwCharges);
            }
            catch (System.Exception)
            {
                throw;
            }
            return newChargesTable;
        }

        /// <summary>
        /// Groups allocation charges into numbered blocks. A row whose term, premium term, premium
        /// and mode texts match the row before joins the current block. Otherwise it opens a new
        /// block, headed by its number, its condition lines and "Policy Year    Charge", followed
        /// by one line per policy-year range. Grouping compares only with the previous row, so
        /// equal conditions must be adjacent in DefaultView order to share a block.
        /// </summary>
        private DataTable GetPremAllocCharTable(DataTable chargesTable)
        {
            int count = 0;
            DataRow rwCharges = null;
            DataTable newChargesTable = null;
            string tempValue = "";
            string tempText = "";
            //Premium, Term, Payment Modes, and Premium Allocation Charges
            string termText = "";
            string pptText = "";
            string premiumText = "";
            string chargeText = "";
            string policyYearText = "";
            string modeText = "";
            //Compare variables       
            string prevTermText = "";
            string prevPPTText = "";
            string prevPremiumText = "";
            string prevModeText = "";
            try
            {
                newChargesTable = new DataTable("AllocChargeInfo");
                newChargesTable.Columns.Add("Allocation Charges", typeof(string));

                // count numbers the blocks and advances only when a new block starts.
                count = 1;
                tempValue = "";
                //Copt the allocation charges to the new charges table
                for (int i = 0; i < chargesTable.DefaultView.Count; i++)
                {
                    tempText = "";
                    // The range is shown only when it narrows the default of 1 to 99, e.g. 1-99
                    // gives no text and 5-20 gives "Policy Term : 5-20". A blank bound gives no
                    // text.
                    if (chargesTable.DefaultView[i]["TermFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["TermTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["TermFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["TermTo"]) < 99))
                    {
                        termText = "Policy Term : " + chargesTable.DefaultView[i]["TermFrom"].ToString() + "-" + chargesTable.DefaultView[i]["TermTo"].ToString();
                    }
                    else
                    {
                        termText = "";
                    }
                    // Premium term follows the same rule as policy term, labelled "Premium Term :
                    // ". A blank bound, or the full 1 to 99 range, leaves it out.
                    if (chargesTable.DefaultView[i]["PPTFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["PPTTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["PPTFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["PPTTo"]) < 99))
                    {
                        pptText = "Premium Term : " + chargesTable.DefaultView[i]["PPTFrom"].ToString() + "-" + chargesTable.DefaultView[i]["PPTTo"].ToString();
                    }
                    else
                    {
                        pptText = "";
                    }
                    // A From above 1 together with a To at or above 999999999 is shown open-ended:
                    // 10000 to 999999999 gives "Premium : Rs.10000 & above". Other narrowed ranges
                    // are shown in full, so 1 to 50000 gives "Premium : Rs.1-50000".
                    if (chargesTable.DefaultView[i]["PremFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["PremTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["PremFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["PremTo"]) < 999999999))
                    {
                        if (Convert.ToInt64(chargesTable.DefaultView[i]["PremFrom"]) > 1 && Convert.ToInt64(chargesTable.DefaultView[i]["PremTo"]) >= 999999999)
                        {
                            premiumText = "Premium : Rs." + chargesTable.DefaultView[i]["PremFrom"].ToString() + " & above";
                        }
                        else
                        {
                            premiumText = "Premium : Rs." + chargesTable.DefaultView[i]["PremFrom"].ToString() + "-" + chargesTable.DefaultView[i]["PremTo"].ToString();
                        }
                    }
                    else
                    {
                        premiumText = "";
                    }
                    // A payment mode is shown only when its text is 1 to 4 characters long. DBNull
                    // becomes "" through Convert.ToString and is left out, as is any value of five
                    // or more characters.
                    if (Convert.ToString(chargesTable.DefaultView[i]["PaymMode"]).Length > 0 && Convert.ToString(chargesTable.DefaultView[i]["PaymMode"]).Length < 5)
                    {
                        modeText = "Mode : " + chargesTable.DefaultView[i]["PaymMode"].ToString();
                    }
                    else
                    {
                        modeText = "";
                    }
                    // Policy-year text: 1 to 5 gives "1-5", 6 to 99 gives "6 & above", and a blank
                    // bound or the full 1 to 99 range gives "1 & above". Every charge line
                    // therefore has a year label.
                    if (chargesTable.DefaultView[i]["PoliYearFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["PoliYearTo"] != System.DBNull.Value && (Convert.ToInt32(chargesTable.DefaultView[i]["PoliYearFrom"]) > 1 || Convert.ToInt32(chargesTable.DefaultView[i]["PoliYearTo"]) < 99))
                    {

                        if (Convert.ToInt32(chargesTable.DefaultView[i]["PoliYearFrom"]) > 1 && Convert.ToInt32(chargesTable.DefaultView[i]["PoliYearTo"]) >= 99)
                        {
                            policyYearText = Convert.ToString(chargesTable.DefaultView[i]["PoliYearFrom"]) + " & above";
                        }
                        else
                        {
                            policyYearText = chargesTable.DefaultView[i]["PoliYearFrom"].ToString() + "-" + chargesTable.DefaultView[i]["PoliYearTo"].ToString();
                        }
                    }
                    else
                    {
                        policyYearText = "1 & above";
                    }
                    // Unit P shows a percentage, R shows an amount prefixed "Rs. ", and any other
                    // unit shows a bare two-decimal number. A null charge prints "-".
                    if (chargesTable.DefaultView[i]["AlloChar"] == null || chargesTable.DefaultView[i]["AlloChar"] == System.DBNull.Value)
                    {
                        chargeText = "-";
                    }
                    else
                    {
                        if (Convert.ToString(chargesTable.DefaultView[i]["Unit"]) == "P")
                            chargeText = Convert.ToDouble(chargesTable.DefaultView[i]["AlloChar"]).ToString("0.00") + "%";
                        else if (Convert.ToString(chargesTable.DefaultView[i]["Unit"]) == "R")
                            chargeText = "Rs. " + Convert.ToDouble(chargesTable.DefaultView[i]["AlloChar"]).ToString("0.00");
                        else
                            chargeText = Convert.ToDouble(chargesTable.DefaultView[i]["AlloChar"]).ToString("0.00");
                    }
                    // The i > 0 test stops the first row from matching the empty previous texts.
                    // Without it, a first row with no condition text would be treated as a
                    // continuation and get no number or header.
                    if (i > 0 && termText == prevTermText && pptText == prevPPTText && premiumText == prevPremiumText && modeText == prevModeText)
                    {
                        if (policyYearText.Contains("& above"))
                        {
                            // "& above" entries get a pad to 15 characters and ranges a pad to 20.
                            // A policyYearText longer than either width makes the space count
                            // negative and throws.
                            tempValue = tempValue + policyYearText + new String(' ', 15 - policyYearText.Length) + chargeText + "\n";
                        }
                        else
                        {
                            tempValue = tempValue + policyYearText + new String(' ', 20 - policyYearText.Length) + chargeText + "\n";
                        }
                    }
                    else
                    {
                        // A blank line separates each block after the first. Example: a term of 5
                        // to 20 only, with years 1 to 5 at 6.00%, gives "1)Policy Term :
                        // 5-20\nPolicy Year    Charge\n1-5", then 17 spaces and "6.00%". The
                        // number is followed directly by the first condition, with no space.
                        if (i > 0) tempValue = tempValue + "\n";
                        tempValue = tempValue + count + ")";
                        if (termText != "")
                            tempText = tempText + termText + "\n";
                        if (pptText != "")
                            tempText = tempText + pptText + "\n";
                        if (premiumText != "")
                            tempText = tempText + premiumText + "\n";
                        if (modeText != "")
                            tempText = tempText + modeText + "\n";

                        // With no condition text, tempText is empty, so a lone newline is added
                        // and the block starts "1)\n" before the header.
                        if (!tempText.EndsWith("\n"))
                            tempText = tempText + "\n";
                        tempValue = tempValue + tempText;
                        tempValue = tempValue + "Policy Year    Charge\n";
                        if (policyYearText.Contains("& above"))
                        {
                            tempValue = tempValue + policyYearText + new String(' ', 15 - policyYearText.Length) + chargeText + "\n";
                        }
                        else
                        {
                            tempValue = tempValue + policyYearText + new String(' ', 20 - policyYearText.Length) + chargeText + "\n";
                        }
                        count++;
                    }
                    // The previous texts are updated on every row, including continuation rows, so
                    // each comparison is with the row immediately before.
                    prevTermText = termText;
                    prevPPTText = pptText;
                    prevPremiumText = premiumText;
                    prevModeText=modeText;
                }
                // The whole text goes into a single row, which holds "" when chargesTable has no
                // rows.
                rwCharges = newChargesTable.NewRow();
                rwCharges["Allocation Charges"] = tempValue;
                newChargesTable.Rows.Add(rwCharges);
            }
            catch (System.Exception)
            {
                throw;
            }
            return newChargesTable;
        }
        /// <summary>
        /// Writes one numbered entry per admin charge row, for example "1) For Payment Modes 'M'
        /// Policy Term between 5-20 Initial Charge  for Policy Month 1-12 will be Rs. 50.00",
        /// optionally followed by a line describing yearly increases. Unlike the allocation
        /// builder, rows are not grouped: each row takes its number from i + 1, in DefaultView
        /// order.
        /// </summary>
        private DataTable GetPoliAdminCharTable(DataTable chargesTable)
        {
            DataRow rwCharges = null;
            DataTable newChargesTable = null;
            int count = 0;
            //Hold the temp value
            string tempValue = "";
            // This string is local to this method and is unrelated to the byte RowID counter of
            // the same name in ProcessChargesData.
            string charTerm = "";
            string charPPT = "";
            string charPrem= "";
            string charSA = "";
            string policyMonth = "";
            string initialChar="";
            string incrementChar="";
            string paymentMode = "";
            try
            {
                newChargesTable = new DataTable("AdminChargeInfo");
                newChargesTable.Columns.Add("Admin Charges", typeof(string));

                //Copy the charge to the new charges table
                for (int i = 0; i < chargesTable.DefaultView.Count; i++)
                {
                    // Term and premium-term texts follow one rule: "N & above" when From is above
                    // 1 and To is at least 99, "From-To" for other narrowed ranges, and "" when a
                    // bound is blank or the range is the full 1 to 99.
                    if (chargesTable.DefaultView[i]["TermFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["TermTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["TermFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["TermTo"]) < 99))
                    {
                        if (Convert.ToInt64(chargesTable.DefaultView[i]["TermFrom"]) > 1 && Convert.ToInt64(chargesTable.DefaultView[i]["TermTo"]) >= 99)
                        {
                            charTerm = chargesTable.DefaultView[i]["TermFrom"].ToString() + " & above";
                        }
                        else
                        {
                            charTerm = chargesTable.DefaultView[i]["TermFrom"].ToString() + "-" + chargesTable.DefaultView[i]["TermTo"].ToString();
                        }
                    }
                    else
                    {
                        charTerm = "";
                    }
                    if (chargesTable.DefaultView[i]["PPTFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["PPTTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["PPTFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["PPTTo"]) < 99))
                    {
                        if (Convert.ToInt64(chargesTable.DefaultView[i]["PPTFrom"]) > 1 && Convert.ToInt64(chargesTable.DefaultView[i]["PPTTo"]) >= 99)
                        {
                            charPPT = chargesTable.DefaultView[i]["PPTFrom"].ToString() + " & above";
                        }
                        else
                        {
                            charPPT = chargesTable.DefaultView[i]["PPTFrom"].ToString() + "-" + chargesTable.DefaultView[i]["PPTTo"].ToString();
                        }
                    }
                    else
                    {
                        charPPT = "";
                    }
                    // Sum assured uses 9999999999 as its open upper bound, which is beyond Int32
                    // range, so the bounds are read with Convert.ToInt64. The text starts with "
                    // Rs.", which gives a double space after "between".
                    if (chargesTable.DefaultView[i]["SumFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["SumTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["SumFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["SumTo"]) < 9999999999))
                    {
                        if (Convert.ToInt64(chargesTable.DefaultView[i]["SumFrom"]) > 1 && Convert.ToInt64(chargesTable.DefaultView[i]["SumTo"]) >= 9999999999)
                        {
                            charSA = " Rs." + chargesTable.DefaultView[i]["SumFrom"].ToString() + " & above";
                        }
                        else
                        {
                            charSA = " Rs." + chargesTable.DefaultView[i]["SumFrom"].ToString() + "-" + chargesTable.DefaultView[i]["SumTo"].ToString();
                        }
                    }
                    else
                    {
                        charSA = "";
                    }
                    if (chargesTable.DefaultView[i]["PremFrom"] != System.DBNull.Value && chargesTable.DefaultView[i]["PremTo"] != System.DBNull.Value && (Convert.ToInt64(chargesTable.DefaultView[i]["PremFrom"]) > 1 || Convert.ToInt64(chargesTable.DefaultView[i]["PremTo"]) < 999999999))
                    {
                        if (Convert.ToInt64(chargesTable.DefaultView[i]["PremFrom"]) > 1 && Convert.ToInt64(chargesTable.DefaultView[i]["PremTo"]) >= 999999999)
                        {
                            charPrem = " Rs." + chargesTable.DefaultView[i]["PremFrom"].ToString() + " & above";
                        }
                        else
                        {
                            charPrem = " Rs." + chargesTable.DefaultView[i]["PremFrom"].ToString() + "-" + chargesTable.DefaultView[i]["PremTo"].ToString();
                        }
                    }
                    else
                    {
                        charPrem = "";
                    }
                    // Initial-charge months treat 1 to 1200 as the full range. For example, 13 to
                    // 1200 gives "13 & above", 1 to 12 gives "1-12", and 1 to 1200 gives "".
                    if (chargesTable.DefaultView[i]["InitCharFromMont"] != System.DBNull.Value && chargesTable.DefaultView[i]["InitCharToMont"] != System.DBNull.Value && (Convert.ToInt32(chargesTable.DefaultView[i]["InitCharFromMont"]) > 1 || Convert.ToInt32(chargesTable.DefaultView[i]["InitCharToMont"]) < 1200))
                    {   
                        if (Convert.ToInt32(chargesTable.DefaultView[i]["InitCharFromMont"]) > 1 && Convert.ToInt32(chargesTable.DefaultView[i]["InitCharToMont"]) >= 1200)
                        {
                            policyMonth = chargesTable.DefaultView[i]["InitCharFromMont"].ToString() + " & above";
                        }
                        else
                        {
                            policyMonth = chargesTable.DefaultView[i]["InitCharFromMont"].ToString() + "-" + chargesTable.DefaultView[i]["InitCharToMont"].ToString();
                        }
                    }
                    else
                    {
                        policyMonth = "";
                    }                

                    // As in the allocation builder, only a payment mode text of 1 to 4 characters
                    // is kept.
                    if(Convert.ToString(chargesTable.DefaultView[i]["PaymMode"]).Length >0 && Convert.ToString(chargesTable.DefaultView[i]["PaymMode"]).Length <5)
                    {
                        paymentMode = chargesTable.DefaultView[i]["PaymMode"].ToString();
                    }
                    else
                    {
                        paymentMode = "";
                    }
                    
                    // Initial charge units: P gives a percentage, R an amount prefixed "Rs. ", and
                    // L an amount prefixed "Rs. " and followed by " Lac". Any other unit gives a
                    // bare number. A null value gives "", and the whole initial-charge clause is
                    // then left out.
                    if (chargesTable.DefaultView[i]["InitChar"] == null || chargesTable.DefaultView[i]["InitChar"] == System.DBNull.Value)
                    {
                        initialChar = "";

                    }
                    else if (Convert.ToString(chargesTable.DefaultView[i]["InitCharUnit"]) == "P")
                        initialChar = Convert.ToDouble(chargesTable.DefaultView[i]["InitChar"]).ToString("0.00") + "%";
                    else if (Convert.ToString(chargesTable.DefaultView[i]["InitCharUnit"]) == "R")
                        initialChar = "Rs. " + Convert.ToDouble(chargesTable.DefaultView[i]["InitChar"]).ToString("0.00");
                    else if (Convert.ToString(chargesTable.DefaultView[i]["InitCharUnit"]) == "L")
                        initialChar = "Rs. " + Convert.ToDouble(chargesTable.DefaultView[i]["InitChar"]).ToString("0.00") + " Lac";
                    else
                        initialChar = Convert.ToDouble(chargesTable.DefaultView[i]["InitChar"]).ToString("0.00");



                    // For example, IncrRate 5 with IncrUnit P and IncrMode P gives "Increased by
                    // 5.00% for each Policy Year.". An IncrMode other than P, F or C adds no
                    // period phrase.
                    if (chargesTable.DefaultView[i]["IncrRate"] == null || chargesTable.DefaultView[i]["IncrRate"] == System.DBNull.Value)
                    {
                        incrementChar = "";

                    }
                    else
                    {
                        incrementChar = "Increased by ";
                        if (Convert.ToString(chargesTable.DefaultView[i]["IncrUnit"]) == "P")
                            incrementChar = incrementChar + Convert.ToDouble(chargesTable.DefaultView[i]["IncrRate"]).ToString("0.00") + "%";
                        else if (Convert.ToString(chargesTable.DefaultView[i]["IncrUnit"]) == "R")
                            incrementChar = incrementChar + "Rs. " + Convert.ToDouble(chargesTable.DefaultView[i]["IncrRate"]).ToString("0.00");
                        else if (Convert.ToString(chargesTable.DefaultView[i]["IncrUnit"]) == "L")
                            incrementChar = incrementChar + "Rs. " + Convert.ToDouble(chargesTable.DefaultView[i]["IncrRate"]).ToString("0.00") + " Lac";
                        else
                            incrementChar = incrementChar + Convert.ToDouble(chargesTable.DefaultView[i]["IncrRate"]).ToString("0.00");
                        if (Convert.ToString(chargesTable.DefaultView[i]["IncrMode"]) == "P")
                            incrementChar = incrementChar + " for each Policy Year.";
                        else if (Convert.ToString(chargesTable.DefaultView[i]["IncrMode"]) == "F")
                            incrementChar = incrementChar + " for each Financial Year.";
                        else if (Convert.ToString(chargesTable.DefaultView[i]["IncrMode"]) == "C")
                            incrementChar = incrementChar + " for each Calendar Year.";
                       
                         // Only a positive NotExceTo adds the second line, which prints the raw
                         // stored value. A null, DBNull, zero or negative value adds nothing.
                         if (chargesTable.DefaultView[i]["NotExceTo"] != null && chargesTable.DefaultView[i]["NotExceTo"] != System.DBNull.Value && Convert.ToInt64(chargesTable.DefaultView[i]["NotExceTo"]) > 0)
                            incrementChar = incrementChar + "\nThis will not exceed up to " + chargesTable.DefaultView[i]["NotExceTo"].ToString();
                    }

                    // count is reset for each row and only decides whether " For" precedes the
                    // first condition present. "For" therefore appears once per entry, and not at
                    // all when no condition applies.
                    count = 0;
                    tempValue = tempValue + (i+1) + ")";

                    if (paymentMode != "")
                    {
                        if (count == 0)
                            tempValue = tempValue + " For";
                        tempValue = tempValue + " Payment Modes '" + paymentMode + "'";
                        count++;
                    }


                    if (charTerm != "")
                    {
                        if (count == 0)
                            tempValue = tempValue + " For";                        
                        count++;
                        // An open-ended value reads "Policy Term 6 & above", while a range gets
                        // "between", as in "Policy Term between 5-20". The premium term, sum
                        // assured and premium clauses below follow the same pattern.
                        if (charTerm.Contains("& above"))
                        {
                            tempValue = tempValue + " Policy Term " + charTerm;
                        }
                            else
                            {
                                tempValue = tempValue + " Policy Term between " + charTerm;
                            }
                         }
                    if (charPPT != "")
                    {
                        if (count == 0)
                            tempValue = tempValue + " For";
                        count++;
                        if (charPPT.Contains("& above"))
                        {
                            tempValue = tempValue + " Premium Term " + charPPT;
                        }
                            else
                            {
                                tempValue = tempValue + " Premium Term between " + charPPT;
                            }
                         }
                    if (charSA != "")
                    {
                        if (count == 0)
                            tempValue = tempValue + " For";
                        count++; if (charSA.Contains("& above"))
                        {
                            tempValue = tempValue + " Sum Assured " + charSA;
                        }
                            else
                            {
                                tempValue = tempValue + " Sum Assured between " + charSA;
                            }
                          }
                    if (charPrem != "")
                    {
                        if (count == 0)
                            tempValue = tempValue + " For";
                        count++; if (charPrem.Contains("& above"))
                        {
                            tempValue = tempValue + " Premium " + charPrem;
                        }
                            else
                            {
                                tempValue = tempValue + " Premium between " + charPrem;
                            }
                         }
                    // policyMonth is printed only inside the initial-charge clause, so a month
                    // range is dropped when there is no initial charge value.
                    if (initialChar != "")
                    {
                        tempValue = tempValue + " Initial Charge "; if (policyMonth != "")
                            tempValue = tempValue + " for Policy Month " + policyMonth;
                        tempValue = tempValue + " will be " + initialChar; 
                    }
                    if (incrementChar != "")
                        tempValue = tempValue + "\n" + incrementChar;
                    // Each entry ends with a newline, so increase text stays with its own entry.
                    tempValue = tempValue + "\n";
                }
                // The result always has one row. An empty chargesTable gives "", and
                // ProcessChargesData then drops the entry.
                rwCharges = newChargesTable.NewRow();
                rwCharges["Admin Charges"] = tempValue;
                
                newChargesTable.Rows.Add(rwCharges);
            }
            catch (System.Exception)
            {
                throw;
            }
            return newChargesTable;
        }

        /// <summary>
        /// Pivots the first row of benefitData into Benefits/Data pairs, one per column except
        /// ProdID, in column order. The table needs at least one row, and any further rows are
        /// ignored.
        /// </summary>
        private DataTable ProcessBenefitData(DataTable benefitData)
        {
            //Create row object
            DataRow rw = null;
            DataTable dtBenefits = new DataTable("BenefitData");

            try
            {
                dtBenefits.Columns.Add("Benefits", typeof(string));
                dtBenefits.Columns.Add("Data", typeof(string));



                foreach (DataColumn column in benefitData.Columns)
                {
                    if (column.ColumnName != "ProdID")
                    {
                        rw = dtBenefits.NewRow();

                        rw["Benefits"] = column.ColumnName;
                        rw["Data"] = benefitData.Rows[0][column.ColumnName];
                        dtBenefits.Rows.Add(rw);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return dtBenefits;
        }
        /// <summary>
        /// Applies the same first-row pivot to termsData, producing Terms/Data pairs and skipping
        /// ProdID.
        /// </summary>
        private DataTable ProcessTermsData(DataTable termsData)
        {
            //Create row object
            DataRow rw = null;
            DataTable dtTerms = new DataTable("TermsData");

            try
            {
                dtTerms.Columns.Add("Terms", typeof(string));
                dtTerms.Columns.Add("Data", typeof(string));

                foreach (DataColumn column in termsData.Columns)
                {
                    if (column.ColumnName != "ProdID")
                    {
                        rw = dtTerms.NewRow();

                        rw["Terms"] = column.ColumnName;
                        rw["Data"] = termsData.Rows[0][column.ColumnName];
                        dtTerms.Rows.Add(rw);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return dtTerms;
        }
        /// <summary>
        /// Copies the first boundary row into a one-row table with nine labelled string columns,
        /// combining minimum and maximum fields as "min - max". It then pivots that table into
        /// Condn/Data pairs, so the report lists one condition per row, in the order the columns
        /// were added.
        /// </summary>
        private DataTable ProcessBoundaryData(DataTable boundaryData)
        {
            String modeStr = "";
            String modeTemp = "";
            DataRow row = null;
            DataTable boundaryConvert=new DataTable();
            DataTable boundaryTable = new DataTable("BoundaryData");
            try
            {

                    boundaryConvert.Columns.Add("Age at Entry", typeof(string));
                    boundaryConvert.Columns.Add("Age at Maturity", typeof(string));
                    boundaryConvert.Columns.Add("Vesting Age", typeof(string));
                    boundaryConvert.Columns.Add("Sum Assured", typeof(string));
                    boundaryConvert.Columns.Add("Policy Term", typeof(string));
                    boundaryConvert.Columns.Add("Premium Term", typeof(string));
                    boundaryConvert.Columns.Add("Premium", typeof(string));
                    boundaryConvert.Columns.Add("Mode of Premium", typeof(string));
                    boundaryConvert.Columns.Add("Jet Medical Limits", typeof(string));
                
                    // Convert.ToString turns DBNull into "", so a missing bound still yields text:
                    // MiniAge 18 with a blank MaxiAge gives "18 - ". Vesting age, allowed modes
                    // and medical requirement are copied as single values.
                    boundaryConvert.Rows.Add(Convert.ToString(boundaryData.Rows[0]["MiniAge"])  + " - " + Convert.ToString(boundaryData.Rows[0]["MaxiAge"]), Convert.ToString(boundaryData.Rows[0]["MiniMatuAge"])  + " - " + Convert.ToString(boundaryData.Rows[0]["MaxiMatuAge"]), Convert.ToString(boundaryData.Rows[0]["VestAge"]),
                        Convert.ToString(boundaryData.Rows[0]["MiniSum"])  + " - " + Convert.ToString(boundaryData.Rows[0]["MaxiSum"]), Convert.ToString(boundaryData.Rows[0]["MiniTerm"])  + " - " + Convert.ToString(boundaryData.Rows[0]["MaxiTerm"]),
                        Convert.ToString(boundaryData.Rows[0]["MiniPPT"])  + " - " + Convert.ToString(boundaryData.Rows[0]["MaxiPPT"]), Convert.ToString(boundaryData.Rows[0]["MiniPrem"])  + " - " + Convert.ToString(boundaryData.Rows[0]["MaxiPrem"]),
                        Convert.ToString(boundaryData.Rows[0]["ModeAllo"]), Convert.ToString(boundaryData.Rows[0]["MediRequ"]));
                
                    boundaryTable.Columns.Add("Condn", typeof(string));
                    boundaryTable.Columns.Add("Data", typeof(string));

                    foreach (DataColumn column in boundaryConvert.Columns)
                    {
                        
                        modeTemp = "";
                        row = boundaryTable.NewRow();
                        row["Condn"] = column.ColumnName;
                        // Mode letters are matched case-sensitively anywhere in the string and
                        // expanded in a fixed order. For example, "MYQ" gives "Yearly, Quarterly,
                        // Monthly" and "YS" gives "Yearly, Single". Single is appended without a
                        // separator, so the trailing ", " is trimmed only when Single is absent.
                        if (Convert.ToString(row["Condn"]) == "Mode of Premium")
                        {
                            modeStr = Convert.ToString(boundaryConvert.Rows[0][column.ColumnName]);
                            if (modeStr.Contains("Y"))
                                modeTemp = "Yearly, ";
                            if (modeStr.Contains("H"))
                                modeTemp = modeTemp + "Half Yearly, ";
                            if (modeStr.Contains("Q"))
                                modeTemp = modeTemp + "Quarterly, ";
                            if (modeStr.Contains("M"))
                                modeTemp = modeTemp + "Monthly, ";
                            if (modeStr.Contains("S"))
                                modeTemp = modeTemp + "Single";
                            if (modeTemp.EndsWith(", "))
                                modeTemp = modeTemp.Substring(0, modeTemp.Length - 2);
                            row["Data"] = modeTemp;
                        }
                        else
                        {
                            // Every other condition is copied exactly as it was built into the
                            // intermediate row.
                            row["Data"] = boundaryConvert.Rows[0][column.ColumnName];
                        }
                        boundaryTable.Rows.Add(row);
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
                finally
                {
                    // The finally block only clears local references. The returned boundaryTable
                    // does not depend on boundaryConvert, so clearing it leaves the result
                    // unchanged.
                    row = null;
                    boundaryConvert = null;
                }
            return boundaryTable;
        }
 
        

    }
}
