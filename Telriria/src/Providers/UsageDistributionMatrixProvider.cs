/*
 * Holds the usage distribution matrix, read from a file under the cross base paths that is not
 * localized, and keeps a saved date in MyStorageManager in step with saves and clears.
 */
using System;
using Telriria.Models;
using Telriria.Providers.Base;

namespace Telriria.Providers
{
    public class UsageDistributionMatrixProvider : MyBaseProvider<UsageDistributionMatrixModel>
    {
        private static readonly string USAGE_DISTRIBUTION_MATRIX_FILE_NAME = "UsageDistributionMatrix.json";
        private static readonly string USAGE_DISTRIBUTION_MATRIX_FOLDER_NAME = "UsageDistributionMatrix";
        private static readonly bool LOCALIZED = false;

        public UsageDistributionMatrixProvider() : base(new ProviderConfig(
            RegionType.RegionCross,
            CountryType.CountryCross,
            LOCALIZED
        ), USAGE_DISTRIBUTION_MATRIX_FOLDER_NAME, USAGE_DISTRIBUTION_MATRIX_FILE_NAME)
        {

        }
    
        public UsageDistributionMatrixModel DistributionMatrixModel => Model;
    
        protected override bool ShouldSave(UsageDistributionMatrixModel modelNew, UsageDistributionMatrixModel modelOld)
        {
            return true;
        }

        public override bool Save(string content, bool updateModel = false){
            // The UTC date is recorded before the base save runs, so it is set even when the save
            // reports failure.
            MyStorageManager.SetDistributionMatrixSavedDate(DateTime.UtcNow);
            return base.Save(content, updateModel);
        }

        public override void ClearModel(){
            // The base ClearInternalStorage calls ClearModel, so clearing storage also resets this
            // saved date.
            MyStorageManager.ResetDistributionMatrixSavedDate();
            base.ClearModel();
        }
    }
}
