/*
 * Managed peer of the Java class de.halfbit.tinybus.impl.workers.TaskQueue. Instances come only
 * from wrapping an existing Java object through the protected handle constructor, and no Java
 * methods are exposed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DE.Halfbit.Tinybus.Impl.Workers
{
	// Metadata.xml XPath class reference: path="/api/package[@name='de.halfbit.tinybus.impl.workers']/class[@name='TaskQueue']"
	[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/workers/TaskQueue", DoNotGenerateAcw=true)]
	public class TaskQueue : global::Java.Lang.Object {
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing queue; Dispatcher.SerialTaskQueue builds on this.
		/// </summary>
		protected TaskQueue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Maps the JNI path to this type. The handle properties above return the class reference
		/// held here, so the path must match the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("de/halfbit/tinybus/impl/workers/TaskQueue", typeof (TaskQueue));
	}
}
