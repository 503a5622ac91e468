/*
 * Builds the hearing-aid information list shown to the user from the info saved in storage. Init
 * must be called to fill the list; the constructor only sets the title. Each saved entry becomes a
 * HearingAidInfo row whose name is the key's enum name and whose value is the stored text, except
 * that the manufacturer value is replaced by a localised label. Rows are ordered by a private
 * comparer that ranks the keys.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using SdkManager;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Providers;
using Java.Lang;
using Exception = System.Exception;

namespace Telriria.ViewModels
{
    public partial class HearingAidInformationViewModel : MyBaseViewModel
    {
        #region Fields

        private ObservableRangeCollection<HearingAidInfo> _HearingAidInfoList = new ObservableRangeCollection<HearingAidInfo>();

        #endregion

        public HearingAidInformationViewModel()
        {
            Title = LabelProvider.Get("SER_09");
        }
        
        
        public ObservableRangeCollection<HearingAidInfo> HearingAidInfoList
        {
            get => _HearingAidInfoList;
            set => _HearingAidInfoList = value;
        }

        public void Init()
        {
            listPopulationTest();
        }

        public string TitlePage => LabelProvider.Get("SER_10");

        /// <summary>
        /// Fills the list from the hearing-aid information saved at pairing, in display order,
        /// with the manufacturer shown by its label; nothing saved leaves it empty.
        /// </summary>
        private void listPopulationTest()
        {
            HearingAidInfoList.Clear();
            var infos = MyStorageManager.RetrieveSavedHearingAidInfo();
            if (infos == null)
                return;
            HearingAidInfoList.AddRange(infos.OrderBy(i => i.Key, new HearingAidInfoComparer()).Select(i => new HearingAidInfo
            {
                Name = i.Key.ToString(),
                Info = i.Key == InfoKey.ManufacturerName ? GetManufacturerLabelString(i.Value) : i.Value
            }));
        }
        
        /// <summary>
        /// Four known manufacturer strings map to their labels by exact, case-sensitive match. Any
        /// other value is returned unchanged, and null becomes an empty string.
        /// </summary>
        public string GetManufacturerLabelString(string value)
        {
            return value switch
            {
                "Norlebex" => LabelProvider.Get("HI_04"),
                "Gn" => LabelProvider.Get("HI_05"),
                "Belmerex" => LabelProvider.Get("HI_06"),
                "Taltalin" => LabelProvider.Get("HI_07"),
                _ => value ?? ""
            };
        }

        /// <summary>
        /// Ranks keys in a fixed order: model name, version, battery, firmware update info,
        /// streaming info, then every other key at rank 100. Keys sharing rank 100 compare equal,
        /// and because OrderBy is stable they keep the order they had in the saved collection.
        /// </summary>
        private class HearingAidInfoComparer : IComparer<SdkManager.InfoKey>
        {
            private static int GetHearingAidInfoOrderIndex(InfoKey infoKey)
            {
                switch (infoKey)
                {
                    case InfoKey.ModelName:
                        return 1;
                    case InfoKey.Version:
                        return 2;
                    case InfoKey.Battery:
                        return 3;
                    case InfoKey.FirmwareUpdateInfo:
                        return 4;
                    case InfoKey.StreamingInfo:
                        return 5;
                    default:
                        return 100;
                }
            }

            /// <summary>
            /// Returns -1, 0 or 1 from the two ranks. For example, Battery (3) against Version (2)
            /// gives 1, so Battery sorts after Version.
            /// </summary>
            public int Compare(InfoKey xInfo, InfoKey yInfo)
            {
                var xOrder = GetHearingAidInfoOrderIndex(xInfo);
                var yOrder = GetHearingAidInfoOrderIndex(yInfo);
                if (xOrder < yOrder)
                {
                    return -1;
                }

                if (xOrder == yOrder)
                {
                    return 0;
                }

                return 1;
            }
        }
    }


    /// <summary>
    /// One displayed row, pairing the info key's name with its display value.
    /// </summary>
    public class HearingAidInfo
    {
        public string Name { get; set; }
        public string Info { get; set; }
    }
}
