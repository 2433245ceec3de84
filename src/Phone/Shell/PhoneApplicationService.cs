using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;


namespace GP.Phone.Shell
{
	/// <summary>
	/// Fake Phone Shell entry point for Android
	/// </summary>
	public class PhoneApplicationService : Microsoft.Xna.Framework.DrawableGameComponent
	{
		private const string _tombstoneFilename = "TombstoneFile.xml";

		/// <summary>
		/// Only the first instance sets Current; any later instance leaves it pointing at the
		/// first.
		/// </summary>
		public static PhoneApplicationService Current;

		private IDictionary<string, object> _dictionary = new Dictionary<string, object>();

		private StartupMode _startupMode;

		public IdleDetectionMode ApplicationIdleDetectionMode
		{
			get;
			set;
		}

		public StartupMode StartupMode
		{
			get 
			{
				return _startupMode;
			}
		}

		public IDictionary<string, object> State
		{
			get
			{
				return _dictionary;
			}
		}

		public IdleDetectionMode UserIdleDetectionMode
		{
			get;
			set;
		}

		public event EventHandler<ActivatedEventArgs> Activated;
		
		public event EventHandler<ClosingEventArgs> Closing;
		
		public event EventHandler<DeactivatedEventArgs> Deactivated;
		
		public event EventHandler<LaunchingEventArgs> Launching;


		public PhoneApplicationService(Game game) : base(game)
		{
			if (Current == null)
				Current = this;

			// Nothing shown sets Launch, so StartupMode always reports Activate.
			_startupMode = StartupMode.Activate;

			// Activated fires each time the game window is activated, and every time it reloads
			// State from the file.
			game.Activated += OnWindowsGameActivated;
			game.Exiting += OnWindowsGameExiting;
		}


		private void OnWindowsGameActivated(object sender, EventArgs e)
		{
			Logging.WriteLine("LOG: PhoneApplicationService hears OnWindowsGameActivated, firing Activated event...");

			this.FireActivated();
		}

		
		private void OnWindowsGameExiting(object sender, EventArgs e)
		{
			Logging.WriteLine("LOG: PhoneApplicationService hears OnWindowsGameExiting, firing Deactivated event...");

			this.FireDeactivated();
		}


		public override void Initialize()
		{
            base.Initialize();
		}


		#region PlaceholderAndroidStuff

		private void OnAndroidStart(object sender, EventArgs e)
		{
			Logging.WriteLine("LOG: PhoneApplicationService hears OnAndroidStart, firing Activated event...");

			this.FireActivated();
		}


		private void OnAndroidStop(object sender, EventArgs e)
		{
			Logging.WriteLine("LOG: PhoneApplicationService hears OnAndroidStop, firing Deactivated event...");

			this.FireDeactivated();
		}

		#endregion
		#region frameworklikestuff

		private void FireActivated()
		{
			// Clearing first means keys missing from the file do not survive, and any State
			// changes made since the last save are lost.
			_dictionary.Clear();
			StreamPersisterTombstone.Load(_tombstoneFilename, ref _dictionary);

			if (Activated != null)
			{
				// Always false, so handlers must rebuild their objects from State.
				Activated(this, new ActivatedEventArgs()
				{
					IsApplicationInstancePreserved = false
				});
			}
		}

		private void FireDeactivated()
		{
			if (Deactivated != null)
			{
				Deactivated(this, new DeactivatedEventArgs());
			}

			// Saved after the handlers run, so anything they write into State during Deactivated
			// is included.
			StreamPersisterTombstone.Save(_tombstoneFilename, _dictionary);
		}

		#endregion
		#region PhoneApplicationService

		/// <summary>
		/// Empty
		/// </summary>
		public void StartService(ApplicationServiceContext context)
		{

		}


		/// <summary>
		/// Empty
		/// </summary>
		public void StopService() { }

		#endregion
	}


	#region Concepts and EventArgs from ApplicationExecutionState.cs

	// Events

	/// <summary>
	/// PhoneApplicationService Activated event.
	/// </summary>
	public class ActivatedEventArgs : EventArgs
	{
		/// <summary>
		/// Simulation of WP7 ApplicationLifetimeObjects capability.
		/// </summary>
		public bool IsApplicationInstancePreserved;
	}

	/// <summary>
	/// PhoneApplicationService Closing event. To be raised when the code should save the state (normally from game exiting event)
	/// </summary>
	public class ClosingEventArgs : EventArgs
	{
	}

	/// <summary>
	/// PhoneApplicationService Deactivated event. It should occur every time the User switches to another app, or comes back to the main screen.
	/// </summary>
	public class DeactivatedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// PhoneApplicationService Launching event. To be raised only once, during the game initialization.
	/// </summary>
	public class LaunchingEventArgs : EventArgs
	{
	}

	public class ApplicationServiceContext
	{
		public Dictionary<string, string> ApplicationInitParams;
	}

	/// <summary>
	/// Calculates known types for serialization. Designed to be used with data in isolated storage - thus also known types names.
	/// </summary>
	static class TypesResolver
	{
		/// <summary>
		/// Returns each distinct runtime type among the non-null values once. A null dictionary
		/// gives null, and an empty one gives an empty list.
		/// </summary>
		internal static IEnumerable<Type> GetKnownTypes(IDictionary<string, object> dictionary)
		{
			if (dictionary == null)
				return null;

			List<Type> knownTypes = new List<Type>();

			foreach (var value in dictionary.Values)
			{
				if (null == value)
					continue;

				Type type = value.GetType();

				if (!knownTypes.Contains(type))
					knownTypes.Add(type);
			}

			return knownTypes;
		}

		internal static List<string> GetKnownTypesNames(IEnumerable<Type> knownTypes)
		{
			if (knownTypes == null)
				return null;

			List<string> knownTypesNames = new List<string>();

			foreach (var knownType in knownTypes)
			{
				// Types are de-duplicated by assembly-qualified name.
				if (!knownTypesNames.Contains(knownType.AssemblyQualifiedName))
					knownTypesNames.Add(knownType.AssemblyQualifiedName);
			}

			return knownTypesNames;
		}

		internal static IEnumerable<Type> GetKnownTypes(List<string> knownTypeNames)
		{
			// Type.GetType returns null for a name it cannot resolve, so the result may hold
			// nulls. Being an iterator, a null list throws only when enumerated.
			foreach (var knownTypeName in knownTypeNames)
				yield return Type.GetType(knownTypeName);
		}
	}

	#endregion

}
