/*
 * Wraps one SDK remote-control program as a program of the hearing system, exposing its SDK index
 * as Id and building a balance volume only for programs with ambient balance.
 */
using Com.Norlebex.Mobilesdk.Menaggio;
using SdkManager;
using System.Collections.Generic;

namespace Norlebex.Sdk
{
	public class NorlebexProgram : BaseNorlebexProgram
	{
		private readonly IRemoteControlProgram NativeProgram;
		private BalanceVolume _BalanceVolume;

		#region Constructor

		public NorlebexProgram(IRemoteControlProgram nativeProgram, BaseHearingSystem system) : base(system)
		{
			this.NativeProgram = nativeProgram;
			// Without ambient balance no balance volume is built, so BalanceVolume falls back to
			// the base one.
			if (NativeProgram.HasAmbientBalance)
			{
				var vc = new NorlebexBalanceVolumeCalculator(system);
				this._BalanceVolume = new BalanceVolume(system) { VolumeCalculator = vc };
			}
		}
		#endregion

		#region Override properties

		public override int Id => NativeProgram.Index;
		public override ProgramType ProgramType => GetTypeFromNativeType(NativeProgram.ProgramType);
		public override bool HasBalance => NativeProgram.HasAmbientBalance;

		/// <summary>
		/// Exposes no features; callers get null, not an empty dictionary.
		/// </summary>
		public override Dictionary<FeatureType, IFeature> Features => null;

		public override BalanceVolume BalanceVolume => _BalanceVolume ?? base.BalanceVolume;
		#endregion
	}
}
