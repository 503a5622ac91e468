/*
 * Maps an iZoom setting to its acoustic code. Only setting 10 needs the configuration, which is
 * resolved from the container when that case is reached.
 */
using Autofac;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class IZoomCommand : AcousticCommand
	{
		private IFoundationConfigurationManager _foundationConfigurationManager;

		public IZoomCommand(byte value)
		{
			CommandId = 5;
			Classifier = EnumCommandClassifier.IZoom;
			Value = value;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = CommandIZoom.UctIzoom_1DAbs00;

			// 0, 1, 3, 5 and 8 map to Abs00, Abs01, Abs02, Abs05 and Abs07, and 6 and 7 both give
			// Abs06. Unlisted values such as 2, 4 or 9 keep UctIzoom_1DAbs00.
			switch (value)
			{
				case 0:
					action = CommandIZoom.UctIzoom_1DAbs00;
					break;
				case 1:
					action = CommandIZoom.UctIzoom_1DAbs01;
					break;
				case 3:
					action = CommandIZoom.UctIzoom_1DAbs02;
					break;
				case 5:
					action = CommandIZoom.UctIzoom_1DAbs05;
					break;
				case 6:
				case 7:
					action = CommandIZoom.UctIzoom_1DAbs06;
					break;
				case 8:
					action = CommandIZoom.UctIzoom_1DAbs07;
					break;
				case 10:
					ResolveContainerObjects();
					// HiPro gets UctIzoom_1DAbs10 and any other application gets UctIzoom_1DAbs09.
					action = _foundationConfigurationManager.AppName == EnumApplication.HiPro
						? CommandIZoom.UctIzoom_1DAbs10
						: CommandIZoom.UctIzoom_1DAbs09;
					break;
			}

			return (byte)action;
		}

		private void ResolveContainerObjects()
		{
			using (var lifetimeScope = Foundation.Core.BusinessLayer.Configuration.AutofacContainer.IoCContainer.BeginLifetimeScope())
			{
				_foundationConfigurationManager = lifetimeScope.Resolve<IFoundationConfigurationManager>();
			}
		}
	}
}
