/*
 * Describes a navigation target and resolves its missing details lazily from app-wide providers.
 * Destination, MenuItem, PageId and TrackStateName each return an explicitly set value when there
 * is one. Otherwise they use a lookup keyed by TypeId or Destination.
 */
using System;
using Telriria.Models;
using Telriria.Providers;

namespace Telriria.NavigationModel
{
    /// <summary>
    /// 画面遷移したい先の情報
    /// </summary>
    public class NavigationDescriptor
    {
        string _destination;
        MenuItem _MenuItem;
        StateLookup stateLookup;
        long? pageId;
        string trackStateName;
        
        /// <summary>
        /// Destination provider if a view VM has multiple providers
        /// </summary>
        public string Destination
        {
            // An unset destination falls back to TypeId, which then also keys the analytics state
            // lookup below.
            get { return _destination ?? TypeId; }
            set { _destination = value; }
        }
        
        public string PageEntry { get; set; }
        
        /// <summary>
        /// IDで対象のVMを探す
        /// </summary>
        public string TypeId { get; set;}

        /// <summary>
        /// 画面遷移の仕方をどうするか
        /// </summary>
        public NavigationType NavType { get; set; }

        /// <summary>
        /// 新しく画面遷移先のビューで実行する引数
        /// </summary>
        public Object[] Parameters { get; set; }

        public MenuItem MenuItem {
            get
            {
                if(_MenuItem != null){
                    return _MenuItem;
                }

                // Services are searched before settings; only a found item is cached, so a miss
                // repeats both lookups on every get.
                _MenuItem = App.ServicesNavigationProvider.Get(TypeId);
                if(_MenuItem != null){
                    return _MenuItem;
                }

                _MenuItem = App.SettingsNavigationProvider.Get(TypeId);
                if(_MenuItem != null){
                    return _MenuItem;
                }

                return null;

            }
            internal set {
                _MenuItem = value;            
            }
        }
        /// <summary>
        /// Looked up by Destination and cached; a null result is not stored, so the lookup is
        /// retried on each access.
        /// </summary>
        StateLookup StateLookup => stateLookup ?? (stateLookup = AdobeAnalyticsMappingProvider.Instance.LookupState(Destination));

        public long? PageId
        {
            // An assigned value takes precedence over the lookup; when neither exists, the result
            // is null.
            get => pageId ?? StateLookup?.Id;
            set => pageId = value;
        }

        public string TrackStateName
        {
            get => trackStateName ?? StateLookup?.State;
            set => trackStateName = value;
        }

    }

}
