using System;
using Android.Runtime;

namespace DE.Halfbit.Tinybus
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']"
	[Register("de/halfbit/tinybus/Bus", "", "DE.Halfbit.Tinybus.IBusInvoker")]
	public interface IBus : IDisposable, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']/method[@name='cancelDelayed' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[Register("cancelDelayed", "(Ljava/lang/Class;)V", "GetCancelDelayed_Ljava_lang_Class_Handler:DE.Halfbit.Tinybus.IBusInvoker, Belmerex.Binding.Android")]
		void CancelDelayed (Java.Lang.Class p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']/method[@name='hasRegistered' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register("hasRegistered", "(Ljava/lang/Object;)Z", "GetHasRegistered_Ljava_lang_Object_Handler:DE.Halfbit.Tinybus.IBusInvoker, Belmerex.Binding.Android")]
		bool HasRegistered (Java.Lang.Object p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']/method[@name='post' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register("post", "(Ljava/lang/Object;)V", "GetPost_Ljava_lang_Object_Handler:DE.Halfbit.Tinybus.IBusInvoker, Belmerex.Binding.Android")]
		void Post (Java.Lang.Object p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']/method[@name='postDelayed' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='long']]"
		[Register("postDelayed", "(Ljava/lang/Object;J)V", "GetPostDelayed_Ljava_lang_Object_JHandler:DE.Halfbit.Tinybus.IBusInvoker, Belmerex.Binding.Android")]
		void PostDelayed (Java.Lang.Object p0, long p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']/method[@name='register' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register("register", "(Ljava/lang/Object;)V", "GetRegister_Ljava_lang_Object_Handler:DE.Halfbit.Tinybus.IBusInvoker, Belmerex.Binding.Android")]
		void Register (Java.Lang.Object p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus']/interface[@name='Bus']/method[@name='unregister' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register("unregister", "(Ljava/lang/Object;)V", "GetUnregister_Ljava_lang_Object_Handler:DE.Halfbit.Tinybus.IBusInvoker, Belmerex.Binding.Android")]
		void Unregister (Java.Lang.Object p0);
	}
}
