using System;
using Android.Runtime;

namespace DE.Halfbit.Tinybus
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Subscribe']"
	[Register("de/halfbit/tinybus/Subscribe", "", "DE.Halfbit.Tinybus.ISubscribeInvoker")]
	public interface ISubscribe : IDisposable, Java.Lang.Annotation.IAnnotation, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Subscribe']/method[@name='mode' and count(parameter)=0]"
		[Register("mode", "()I", "GetModeHandler:DE.Halfbit.Tinybus.ISubscribeInvoker, Belmerex.Binding.Android")]
		int Mode ();

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Subscribe']/method[@name='queue' and count(parameter)=0]"
		[Register("queue", "()Ljava/lang/String;", "GetQueueHandler:DE.Halfbit.Tinybus.ISubscribeInvoker, Belmerex.Binding.Android")]
		string Queue ();
	}
}
