/*
 * Wraps a native hearing-aid program, taking the name and id from it and deriving the program type
 * from its flags.
 */
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using System.Collections.Generic;

namespace Belmerex.Sdk
{
    public class BelmerexProgram : BaseBelmerexProgram
    {
        private readonly HearingAidProgram NativeProgram;

        public BelmerexProgram(IHearingSystem system, HearingAidProgram nativeProgram) : base(system)
        {
            NativeProgram = nativeProgram;
        }

        public override string Name => NativeProgram.Name;
        public override int Id => NativeProgram.Identifier;

        public override ProgramType ProgramType
        {
            get
            {
                // Flags are checked in order, so a special program is TSChan even if it also has a
                // streamer flag. With no flag set, the type is Regular.
                if (NativeProgram.IsSpecial)
                    return ProgramType.TSChan;
                if (NativeProgram.IsTvStreamer)
                    return ProgramType.Tv;
                if (NativeProgram.IsRemoteMicStreamer)
                    return ProgramType.TSClassic;
                return ProgramType.Regular;
            }
        }

        public override Dictionary<FeatureType, IFeature> Features => null;
    }
}
