/*
 * Loads the instruction steps for one pairing or unpairing flow and exposes the fields of a chosen
 * step to a view. Initialize maps the InstructionType to a string key, with an iOS-below-13 suffix
 * for the MFi flows. It then rebuilds a dictionary of all instruction groups from
 * App.InstructionProvider and copies the matching group into List. GetDataFromItemAtIndex copies
 * one step into the page properties and an AnimatorDescriptor. SendStackTraceForMfiInstruction
 * sends analytics for two MFi steps. Initialize must run before either of them.
 */
using MvvmHelpers;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telriria.Helpers;
using Telriria.AdobeAnalytics;
using Telriria.Models;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telriria.NavigationModel;
using SdkManager;

namespace Telriria.ViewModels
{
    public class InstructionsViewModel : PairingViewModel
    {
        private InstructionType Type;
        public AnimatorDescriptor AnimDesc;
        /// <summary>
        /// Holds every group of the loaded model, keyed by instructionType, and is rebuilt from
        /// scratch on each Initialize.
        /// </summary>
        public Dictionary<string, ObservableCollection<InstructionItem>> InstructionDictionary
            = new Dictionary<string, ObservableCollection<InstructionItem>>();
        /// <summary>
        /// Steps of the currently selected flow; the index passed to GetDataFromItemAtIndex refers
        /// to this list.
        /// </summary>
        public ObservableRangeCollection<InstructionItem> List = new ObservableRangeCollection<InstructionItem>();
        private string _BaseImageName;
        private double _AnimationDuration;
        private string _PageTitle;
        private string _PageDescription;
        private string _ButtonTitle;
        private int _AnimRepeatCount;
        public InstructionsViewModel()
        {
        }
        public void Initialize(InstructionType type)
        {
            Type = type;
            // The key lookup below throws KeyNotFoundException when no group carries this key,
            // including the empty key returned for unmatched types.
            var typeKey = GetTypeKeyFromType(type);
            var instructionModel = App.InstructionProvider.Get();
            this.Log(instructionModel?.ToString());

            InstructionDictionary.Clear();
            foreach (var item in instructionModel.GroupList)
            {
                // Dictionary.Add throws on a repeated key, so a model with two groups of the same
                // instructionType fails here.
                InstructionDictionary.Add(item.instructionType, new ObservableCollection<InstructionItem>(item.InstructionList));
            }
            List.Clear();
            List.AddRange(InstructionDictionary[typeKey]);
        }

        /// <summary>
        /// Example: MFiPairing on an iOS 12 device gives "MFi_Pairing_below-ios13" and on iOS 14
        /// gives "MFi_Pairing"; UnpairDroid gives "Unpair_Droid" on any platform, and any other
        /// type gives an empty string.
        /// </summary>
        private string GetTypeKeyFromType(InstructionType type)
        {
            var getTypeKey = string.Empty;

            switch (type)
            {
                case InstructionType.MFiPairing:
                    getTypeKey = "MFi_Pairing";
                    break;
                case InstructionType.UnpairDroid:
                    getTypeKey = "Unpair_Droid";
                    break;
                case InstructionType.UnpairMFi:
                    getTypeKey = "Unpair_MFi";
                    break;
                case InstructionType.Unpair_Not_MFi:
                    getTypeKey = "Unpair_Not_MFi";
                    break;
                default:
                    break;
            }
            // se l'app gira su un iOS sotto iOS13 setto chiave corretta
            string tmp = string.Empty;
            if (DeviceInfo.Platform == DevicePlatform.iOS && (type == InstructionType.MFiPairing 
                || type == InstructionType.UnpairMFi) && (DeviceInfo.Version.Major < 13))
            {
                tmp += "_below-ios13";
            }
            getTypeKey += tmp;
            return getTypeKey;
        }

        /// <summary>
        /// i must be a valid index into List, otherwise the indexer throws; AnimDesc is built from
        /// the values just stored, so it reads the image name through the BaseImageName getter.
        /// </summary>
        public void GetDataFromItemAtIndex(int i)
        {
            BaseImageName = List[i].BaseImageName;
            AnimationDuration = List[i].AnimationDuration;
            PageTitle = List[i].Title;
            PageDescription = List[i].Description;
            ButtonTitle = List[i].ButtonTitle;
            AnimRepeatCount = List[i].RepetitionCount;
            AnimDesc = new AnimatorDescriptor(BaseImageName, AnimationDuration, AnimRepeatCount);
        }

        /// <summary>
        /// The getter does not return the stored field directly but the BaseImageName of a fresh
        /// AnimatorDescriptor built with zero duration and repeat count.
        /// </summary>
        public string BaseImageName
        {
            get
            {
                return new AnimatorDescriptor(_BaseImageName, 0, 0).BaseImageName;
            }
            set
            {
                _BaseImageName = value;
            }
        }

        /// <summary>
        /// This and the following page properties only store their values and raise no change
        /// notification.
        /// </summary>
        public double AnimationDuration
        {
            get
            {
                return _AnimationDuration;
            }
            set
            {
                _AnimationDuration = value;
            }
        }

        public string PageTitle
        {
            get
            {
                return _PageTitle;
            }
            set
            {
                _PageTitle = value;
            }
        }

        public string PageDescription
        {
            get
            {
                return _PageDescription;
            }
            set
            {
                _PageDescription = value;
            }
        }

        public string ButtonTitle
        {
            get
            {
                return _ButtonTitle;
            }
            set
            {
                _ButtonTitle = value;
            }
        }

        public int AnimRepeatCount
        {
            get
            {
                return _AnimRepeatCount;
            }
            set
            {
                _AnimRepeatCount = value;
            }
        }

        /// <summary>
        /// Sends analytics only for the MFiPairing flow at step 0 and step 2; any other type or
        /// index does nothing.
        /// </summary>
        public void SendStackTraceForMfiInstruction(int index)
        {
            if(Type == InstructionType.MFiPairing && index == 0)
            {
                State.PairingFlowFindiOSMenu.Track(NavigationDescriptionBuilder.NavigationDescriptorBy("Pairing_Mfi_FindiOSMenu"));
            }
            else if (Type == InstructionType.MFiPairing && index == 2)
            {
                State.PairingFlowSelectIniOSMenu.Track(NavigationDescriptionBuilder.NavigationDescriptorBy("pairing_MFi_SelectIniOSMenu"));
            }
        }
    }
}
