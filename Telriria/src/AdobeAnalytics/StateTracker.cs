/*
 * Contract for sending view-state tracking for a navigation descriptor, applying context data
 * through HandleApplyArguments, and listing state parameter strings.
 */
using System;
using Telriria.NavigationModel;
using Telriria.ViewModels;

namespace Telriria.AdobeAnalytics
{
    public delegate void ApplyArguments(ContextData ctxData);

    public interface IStateTracker
    {
        void SendViewStateTrack(NavigationDescriptor navigationDescriptor);
        
        void HandleApplyArguments(ContextData ctxData);

        String[] GetStateParameters();
    }
    
}
