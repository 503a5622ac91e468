/*
 * Program base whose Name is always null and which translates the device's native program index
 * into the shared ProgramType enum.
 */
using SdkManager;

namespace Norlebex.Sdk
{
    public abstract class BaseNorlebexProgram : BaseProgram
    {
        internal BaseNorlebexProgram(BaseHearingSystem system) : base(system) { }

        public override string Name => null;

        /// <summary>
        /// Several indices share a type: for example, 12, 16 and 55 all give StreetMode, and 7 and
        /// 28 give DynamicDirectionalPlus. Index 48 maps to Undefined, while any index not listed,
        /// such as 0 or a negative value, falls to Unknown, so callers can tell the two apart.
        /// </summary>
        protected static ProgramType GetTypeFromNativeType(int index)
        {
            switch (index)
            {
                // Both 1 and 50 give ReceiverInEar. The Plus, Hr, Sp, HrMini and Lp variants each
                // have their own indices below.
                case 1:
                case 50:
                    return ProgramType.ReceiverInEar;
                case 3:
                    return ProgramType.AutomaticFeedbackRecordingOff;
                case 6:
                    return ProgramType.AdaptiveHi;
                case 7:
                case 28:
                    return ProgramType.DynamicDirectionalPlus;
                case 8:
                    return ProgramType.Adaptive;
                case 11:
                    return ProgramType.ReceiverInEarPlus;
                case 18:
                    return ProgramType.ReceiverInEarHr;
                case 21:
                    return ProgramType.ReceiverInEarSp;
                case 20:
                case 34:
                    return ProgramType.ReceiverInEarHrMini;
                case 35:
                    return ProgramType.AdaptiveWithoutFc;
                case 47:
                    return ProgramType.NoisyFour;
                case 48:
                    return ProgramType.Undefined;
                case 51:
                    return ProgramType.LivePhoneForIe;
                case 52:
                    return ProgramType.LivePhoneCallStreaming;
                case 53:
                    return ProgramType.AllAroundForIe;
                case 54:
                    return ProgramType.ReintroductoryBasicDirectionalForIe;
                case 57:
                    return ProgramType.ReintroductoryBasicDirectional;
                case 12:
                case 16:
                case 55:
                    return ProgramType.StreetMode;
                case 23:
                case 56:
                    return ProgramType.AdaptiveHiWithoutFc;
                case 19:
                    return ProgramType.NoiseFreeAdaptive;
                case 2:
                case 32:
                    return ProgramType.ReceiverInEarLp;
                case 4:
                    return ProgramType.DirectionalPlus;
                case 5:
                    return ProgramType.AdaptiveLo;
                case 9:
                    return ProgramType.DynamicDirectional;
                case 29:
                    return ProgramType.NoisyOnePlus;
                case 10:
                    return ProgramType.FeedbackCancelling;
                case 13:
                case 27:
                    return ProgramType.AllAround;
                case 14:
                    return ProgramType.NoisyOne;
                case 15:
                    return ProgramType.NoisyTwo;
                case 17:
                    return ProgramType.NoisyThree;
                case 22:
                    return ProgramType.AllAroundBeamformer;
                // Unknown is the catch-all. A new native index reads as Unknown until a case is
                // added for it here.
                default:
                    return ProgramType.Unknown;
            }
        }
    }
}
