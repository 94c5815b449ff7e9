/*
 * Static helpers that route log text, variable dumps and lookup failures to the Unity console.
 * Every logging overload narrows its arguments until Log_work runs. Log_work skips disabled or
 * empty messages, sets itself up on first use, and picks the normal, warning or error handler. It
 * appends the context object's hierarchy path when one is given and then raises LogEvent with the
 * final text. The static dgo object and the handler fields are shared by all callers. They are
 * filled once by Init, so an overload with no context passes dgo, which is null until the first
 * message is written.
 */
using UnityEngine;
using System.Reflection;
using System.Collections;

public class DT
{
	/// <summary>
	/// Shape of the handlers used when no context object is attached; the Debug.Log, LogWarning and
	/// LogError overloads that take one object match it.
	/// </summary>
	private delegate void LoggingNonContextHandler ( object msg );
	/// <summary>
	/// Shape of the handlers used when a context object is attached, so clicking the console entry
	/// can select that object.
	/// </summary>
	private delegate void LoggingContextHandler ( object msg, GameObject context );

	public const bool DEBUG_MESSAGES = true;
	public const bool DEBUG_MESSAGES_2 = false;
	/// <summary>
	/// Stands for "no context" in every overload without a GameObject parameter; Log_work and the
	/// Find helpers treat it like null and skip the path suffix.
	/// </summary>
	public static GameObject dgo = null;
	
	/// <summary>
	/// Set only by Init, so the handlers are bound once, on the first message that passes the
	/// filters in Log_work.
	/// </summary>
	private static bool isInitiated = false;
	private static LoggingNonContextHandler logNormal = null;
	private static LoggingNonContextHandler logWarning = null;
	private static LoggingNonContextHandler logError = null;
	private static LoggingContextHandler logNormalContext = null;
	private static LoggingContextHandler logWarningContext = null;
	private static LoggingContextHandler logErrorContext = null;

	public enum MessageType { Log, Error, Warning }
	public delegate void MessageHandler(string message, MessageType mt);
	
	/// <summary>
	/// Raised after each message reaches the Unity console, with the final text including any "@
	/// path" suffix; subscribers get no context object.
	/// </summary>
	public static event MessageHandler LogEvent;
	
	// ********************************************************************************************
 	public static void Log ( GameObject context, bool debugVar, object msg )
	{
		// The same check runs again in Log_work; this early return just avoids the extra call when
		// logging is off.
		if ( debugVar )
		{
			Log_work ( MessageType.Log, context, debugVar, msg );
		}
	}
	public static void LogWarning ( GameObject context, bool debugVar, object msg )
	{
		if ( debugVar )
		{
			Log_work ( MessageType.Warning, context, debugVar, msg );
		}
	}
	public static void LogError ( GameObject context, bool debugVar, object msg )
	{
		if ( debugVar )
		{
			Log_work ( MessageType.Error, context, debugVar, msg );
		}
	}
	public static void Log ( bool debugVar, object msg )
	{
		if ( debugVar )
		{
			// Passes dgo as the context, which Log_work treats as "no context", so the message is
			// written without a hierarchy path.
			Log ( dgo, debugVar, msg );
		}
	}
	public static void LogWarning ( bool debugVar, object msg )
	{
		if ( debugVar)
		{
			LogWarning ( dgo, debugVar, msg );
		}
	}
	public static void LogError ( bool debugVar, object msg )
	{
		if ( debugVar)
		{
			LogError ( dgo, debugVar, msg );
		}
	}
	public static void Log ( GameObject context, object msg )
	{
		Log ( context, true, msg );
	}
	public static void LogWarning( GameObject context, object msg )
	{
		LogWarning ( context, true, msg );
	}
	public static void LogError( GameObject context, object msg )
	{
		LogError ( context, true, msg );
	}
	public static void Log ( object msg )
	{
		Log ( true, msg );
	}
	public static void LogWarning ( object msg )
	{
		LogWarning ( true, msg );
	}
	public static void LogError ( object msg )
	{
		LogError ( true, msg );
	}
	public static void Log ( GameObject context, string s, params object[] msgs )
	{
		// GetStringFormat returns object, so this resolves to the two-argument object overload
		// instead of calling itself again with an empty params array.
		Log ( context, GetStringFormat( true, s, msgs ) );
	}
	public static void LogWarning ( GameObject context, string s, params object[] msgs )
	{
		LogWarning ( context, GetStringFormat ( true, s, msgs ) );
	}
	public static void LogError ( GameObject context, string s, params object[] msgs )
	{
		LogError ( context, GetStringFormat ( true, s, msgs ) );
	}
	public static void Log ( string s, params object[] msgs )
	{
		Log ( GetStringFormat ( true, s, msgs ) );
	}
	public static void LogWarning ( string s, params object[] msgs )
	{
		LogWarning ( GetStringFormat ( true, s, msgs ) );
	}
	public static void LogError ( string s, params object[] msgs )
	{
		LogError ( GetStringFormat ( true, s, msgs ) );
	}
	
	public static void Log2 ( GameObject context, object msg )
	{
		// Passes false as debugVar, so the guard in Log returns and nothing reaches Log_work or
		// LogEvent.
		Log ( context, false, msg );
	}
	public static void Log2Warning ( GameObject context, object msg )
	{
		LogWarning ( context, false, msg );
	}
	public static void Log2Error ( GameObject context, object msg )
	{
		LogError ( context, false, msg );
	}
	public static void Log2 ( object msg )
	{
		Log ( false, msg );
	}
	public static void Log2Warning ( object msg )
	{
		LogWarning ( false, msg );
	}
	public static void Log2Error ( object msg )
	{
		LogError ( false, msg );
	}
	public static void Log2 ( GameObject context, string s, params object[] msgs )
	{
		// GetStringFormat(false, ...) returns an empty string, and Log_work drops empty strings,
		// so no output is produced.
		Log ( context, GetStringFormat ( false, s, msgs ) );
	}
	public static void Log2Warning ( GameObject context, string s, params object[] msgs )
	{
		LogWarning ( context, GetStringFormat ( false, s, msgs ) );
	}
	public static void Log2Error ( GameObject context, string s, params object[] msgs )
	{
		LogError ( context, GetStringFormat ( false, s, msgs ) );
	}
	public static void Log2 ( string s, params object[] msgs )
	{
		Log ( GetStringFormat ( false, s, msgs ) );
	}
	public static void Log2Warning ( string s, params object[] msgs )
	{
		LogWarning ( GetStringFormat ( false, s, msgs ) );
	}
	public static void Log2Error ( string s, params object[] msgs )
	{
		LogError ( GetStringFormat ( false, s, msgs ) );
	}

	private static void Init ()
	{
		// Creates an empty GameObject in the scene that serves as the no-context placeholder;
		// earlier callers passed null, which reaches the same branch.
		dgo = new GameObject ();
		// Each field is assigned once, because isInitiated is set at the end and checked before
		// this method is called.
		logNormal += Debug.Log;
		logNormalContext += Debug.Log;
		logWarning += Debug.LogWarning;
		logWarningContext += Debug.LogWarning;
		logError += Debug.LogError;
		logErrorContext += Debug.LogError;
		isInitiated = true;
	}

	private static void Log_work ( MessageType messageType, GameObject context, bool debugVar, object msg )
	{
		// A non-string msg is never equal to string.Empty, so only an empty string or null is
		// dropped; an int 0 or an empty list is still logged.
		if ( debugVar == false || msg == null || msg as string == string.Empty ) return;

		if ( isInitiated == false )
		{
			Init ();
		}

		LoggingNonContextHandler noContextLogger = null;
		LoggingContextHandler contextLogger = null;
		// Any value other than Warning or Error, including Log, falls to the default branch and
		// uses the normal handlers.
		switch ( messageType )
		{
			case MessageType.Warning:
				noContextLogger = logWarning;
				contextLogger = logWarningContext;
				break;
			case MessageType.Error:
				noContextLogger = logError;
				contextLogger = logErrorContext;
				break;
			default:
				noContextLogger = logNormal;
				contextLogger = logNormalContext;
				break;
		}

		// dgo is excluded so the placeholder object's name is never printed as a location.
		if ( context != null && context != dgo )
		{
			// For example, msg "Hit" with context Player/Arm/Hand becomes "Hit\n@
			// 'Player/Arm/Hand'", and that extended text is also what LogEvent receives.
			msg = msg + "\n@ '" + DT.GetFullTransformName ( context.transform ) + "'";
			contextLogger ( msg, context );
		}
		else
		{
			noContextLogger ( msg );
		}

		if ( LogEvent != null )
		{
			// Runs after the console write, so a subscriber that throws cannot stop the message
			// from being printed.
			LogEvent ( msg.ToString(), messageType );
		}
	}

	// Returns object, so that the formatted overloads hand the text on to the object overloads
	// rather than to themselves.
	private static object GetStringFormat ( bool debugVar, string s, object[] msgs )
	{
		// The empty result reaches Log_work as a string, where the empty check drops it, so the
		// Log2 variants print nothing.
		if ( debugVar == false ) return string.Empty;

		string logString;
		try
		{
			// Arrays of up to ten arguments are passed element by element; with zero arguments s
			// is used as given, so braces in it are not treated as placeholders.
			switch ( msgs.Length )
			{
				case 0:
					logString = s;
					break;
				case 1:
					logString = string.Format ( s, msgs[0] );
					break;
				case 2:
					logString = string.Format ( s, msgs[0], msgs[1] );
					break;
				case 3:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2] );
					break;
				case 4:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3] );
					break;
				case 5:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3], msgs[4] );
					break;
				case 6:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3], msgs[4], msgs[5] );
					break;
				case 7:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3], msgs[4], msgs[5], msgs[6] );
					break;
				case 8:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3], msgs[4], msgs[5], msgs[6], msgs[7] );
					break;
				case 9:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3], msgs[4], msgs[5], msgs[6], msgs[7], msgs[8] );
					break;
				case 10:
					logString = string.Format ( s, msgs[0], msgs[1], msgs[2], msgs[3], msgs[4], msgs[5], msgs[6], msgs[7], msgs[8], msgs[9] );
					break;
				default:
					// More than ten arguments is reported as a separate error, and the empty
					// result means the original message itself is dropped.
					Debug.LogError ( string.Format ( "Unsupported number of params: {0}", msgs.Length ) );
					logString = "";
					break;
			}
		}
		catch ( System.Exception ex )
		{
			// A bad format string or too few arguments ends up here; the raw format and each
			// argument are kept, e.g. "(wrong formatted message): '{1}' & arg[0]='5'".
			logString = "(wrong formatted message): '" + s + "' & ";
			if ( msgs.Length == 0 )
			{
				logString += "(no args)";
			}
			else
			{
				for ( int i = 0; i < msgs.Length; i++ )
				{
					logString += string.Format ( "arg[{0}]='{1}'", i, msgs[i].ToString () );
				}
			}
			// The exception text is written to the console directly, bypassing Log_work and
			// LogEvent.
			Debug.LogError ( ex.Message );
		}
		return logString;
	}
	
	//----- to view variables -----//
	// Vard == Variable description
	
	public static void Vd ( GameObject context, bool debugVar, string title, object obj )
	{
		// Vard builds the full dump before the debugVar check in Log, so the text is produced even
		// when logging is off.
		Log ( context, debugVar, Vard ( title, obj ) );
	}
	public static void VdWarning ( GameObject context, bool debugVar, string title, object obj )
	{
		LogWarning ( context, debugVar, Vard ( title, obj ) );
	}
	public static void VdError ( GameObject context, bool debugVar, string title, object obj )
	{
		LogError ( context, debugVar, Vard ( title, obj ) );
	}
	public static void Vd ( bool debugVar, string title, object obj )
	{
		Log ( debugVar, Vard ( title, obj ) );
	}
	public static void VdWarning ( bool debugVar, string title, object obj )
	{
		LogWarning ( debugVar, Vard ( title, obj ) );
	}
	public static void VdError ( bool debugVar, string title, object obj )
	{
		LogError ( debugVar, Vard ( title, obj ) );
	}
	public static void Vd ( GameObject context, string title, object obj )
	{
		Vd ( context, true, title, obj );
	}
	public static void VdWarning ( GameObject context, string title, object obj )
	{
		VdWarning ( context, true, title, obj );
	}
	public static void VdError ( GameObject context, string title, object obj )
	{
		VdError ( context, true, title, obj );
	}
	public static void Vd ( string title, object obj )
	{
		Vd ( true, title, obj );
	}
	public static void VdWarning ( string title, object obj )
	{
		VdWarning ( true, title, obj );
	}
	public static void VdError ( string title, object obj )
	{
		VdError ( true, title, obj );
	}
	
	public static void Vd2 ( GameObject context, string title, object obj )
	{
		Vd ( context, false, title, obj );
	}
	public static void Vd2Warning ( GameObject context, string title, object obj )
	{
		VdWarning ( context, false, title, obj );
	}
	public static void Vd2Error ( GameObject context, string title, object obj )
	{
		VdError ( context, false, title, obj );
	}
	public static void Vd2 ( string title, object obj )
	{
		Vd ( false, title, obj );
	}
	public static void Vd2Warning ( string title, object obj )
	{
		VdWarning ( false, title, obj );
	}
	public static void Vd2Error ( string title, object obj )
	{
		VdError ( false, title, obj );
	}
	
	/// <summary>
	/// With debugVar false this returns an empty string, which Log_work would drop if passed on.
	/// </summary>
	public static string Vard ( bool debugVar, string title, object obj )
	{
		if ( debugVar == false )
			return string.Empty;
		
		return Vard ( title, obj );
	}
	public static string Vard ( string title, object obj )
	{
		return Vard ( title, obj, string.Empty );
	}
	/// <summary>
	/// Each value ends with a newline, and the items of an enumerable are dumped recursively with
	/// two more spaces of indent. For int[] {1,2} titled "a" the result is "[System.Int32[]]
	/// a='System.Int32[]'  Length=2\n  [System.Int32] ='1'\n  [System.Int32] ='2'\n", because an
	/// array has no public Count property.
	/// </summary>
	public static string Vard ( string title, object obj, string preSpaces )
	{
		if ( obj == null )
			return preSpaces + title + " (null)\n";
		
		var variableString = preSpaces + "[" + obj.GetType () + "] ";
		
		var goObj = obj as GameObject;
		// For a tagged GameObject, the "[type] " prefix and the indent are replaced by the tag
		// between asterisks, for example "*Player* ".
		if ( goObj != null && goObj.CompareTag ( "Untagged" ) == false )
		{
			variableString = "*" + goObj.tag + "* ";
		}
		
		variableString += title;
		variableString = string.Format ( "{0}='{1}'", variableString, obj );
		
		// Strings are excluded because they are IEnumerable and would otherwise be dumped one
		// character per line.
		if ( obj is IEnumerable && obj.GetType () != typeof ( string ) )
		{
			// GetPropertyValue returns an empty string when the property is missing, so the result
			// only gains a space.
			variableString = variableString + " " + GetPropertyValue ( obj, "Count" );
			variableString = variableString + " " + GetPropertyValue ( obj, "Length" );
			variableString += "\n";
			foreach ( var item in ( obj as IEnumerable ) )
			{
				variableString += Vard ( string.Empty, item, preSpaces + "  " );
			}
		}
		else
		{
			variableString += "\n";
		}
		
		return variableString;
	}
	
	private static string GetPropertyValue ( object obj, string propName )
	{
		string value = string.Empty;
		// Looks up a public instance property by name through reflection; a property that needs
		// index arguments would fail in GetValue because null is passed.
		PropertyInfo propInfo = obj.GetType ().GetProperty ( propName );
		if ( propInfo != null )
		{
			value = propName + "=" + propInfo.GetValue ( obj, null );
		}
		return value;
	}
	
	public static string GetVariableName<T> ( System.Linq.Expressions.Expression<System.Func<T>> expr )
	{
		// The lambda must be a plain member access such as () => speed, which returns "speed"; any
		// other body throws InvalidCastException at this cast.
		var body = ( ( System.Linq.Expressions.MemberExpression ) expr.Body );
		return body.Member.Name;
	}
	
	public static T FindComponent<T> ( GameObject context, string objectPathAndName, bool silentMode = false ) where T : Component
	{
		// GameObject.Find searches only active objects, and it takes a name or a slash-separated
		// path.
		GameObject parentObject = GameObject.Find ( objectPathAndName );
		if ( parentObject == null )
		{
			if ( silentMode == false )
			{
				// The format puts the name at {0} and the type at {1}, matching the argument order
				// below; the component message reuses that order.
				string msg = "Not found object '{0}' (parent for component <{1}>)";
				if ( context != null && context != dgo )
					LogError ( context, msg, objectPathAndName, typeof ( T ) );
				else
					LogError ( msg, objectPathAndName, typeof ( T ) );
			}
			// With silentMode true, a missing object and a missing component both return null
			// without any message.
			return null;
		}
		
		T component = parentObject.GetComponent<T> ();
		if ( silentMode == false && component == null )
		{
			string msg = "Not found component <{1}> in object '{0}'";
			if ( context != null && context != dgo )
				LogError ( context, msg, objectPathAndName, typeof ( T ) );
			else
				LogError ( msg, objectPathAndName, typeof ( T ) );
		}
		return component;
	}
	
	public static T FindComponent<T> ( string objectPathAndName, bool silentMode = false ) where T : Component
	{
		return FindComponent<T> ( dgo, objectPathAndName, silentMode );
	}
	
	public static T FindComponentInObject<T> ( GameObject context, Transform parentObject, string objectPathAndName, bool silentMode = false ) where T : Component
	{
		if ( parentObject == null )
		{
			// A null parent is always logged, even in silent mode.
			LogError ( context, "Parent object is null (finding <{0}> component by path/name '{1}')", typeof ( T ), objectPathAndName );
			return null;
		}
		// An empty path makes the search use the parent itself, so a component on the parent can
		// be fetched directly.
		Transform objectTransform = objectPathAndName == string.Empty ? parentObject : parentObject.Find ( objectPathAndName );
		if ( objectTransform == null )
		{
			if ( silentMode == false )
			{
				LogError ( context,
					"Not found object (parent for component <{2}>) '{0}/{1}'",
					GetFullTransformName ( parentObject ),
					objectPathAndName,
					typeof ( T ) );
			}
			return null;
		}
		
		// Transform.Find is relative to the parent and also finds inactive children, unlike
		// GameObject.Find above.
		T comp = objectTransform.GetComponent<T> ();
		if ( silentMode == false && comp == null )
		{
			LogError ( context, "Not found component <{2}> in object '{0}/{1}'",
				DT.GetFullTransformName ( parentObject ),
				objectPathAndName,
				typeof ( T ) );
		}
		return comp;
	}
	
	public static T FindComponentInObject<T> (
		Transform parentObject,
		string objectPathAndName,
		bool silentMode = false ) where T : Component
	{
		return FindComponentInObject<T> ( dgo, parentObject, objectPathAndName, silentMode );
	}
	
	/// <summary>
	/// Returns true and logs an error when the object is null; the optional component is disabled
	/// at the same time, so a caller can return early.
	/// </summary>
	public static bool ObjectIsNull (
		MonoBehaviour checker,
		object testingObject,
		string testingObjectType,
		string testingObjectName,
		MonoBehaviour componentToDisable = null )
	{
		if ( testingObject == null )
		{
			ObjectIsNull_work ( true, checker, testingObjectType, testingObjectName, componentToDisable );
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same check for static callers, which pass a label string that is printed in place of a
	/// component type.
	/// </summary>
	public static bool ObjectIsNull (
		string checker,
		object testingObject,
		string testingObjectType,
		string testingObjectName,
		MonoBehaviour componentToDisable = null )
	{
		if ( testingObject == null )
		{
			ObjectIsNull_work ( true, checker, testingObjectType, testingObjectName, componentToDisable );
			return true;
		}
		
		return false;
	}
	
	public static bool ObjectsIsNull (
		MonoBehaviour checker,
		object[] testingObjects,
		string testingObjectType,
		string testingObjectName,
		MonoBehaviour componentToDisable = null )
	{
		// Only a null array is reported; null elements inside a non-null array are not checked.
		if ( testingObjects == null )
		{
			ObjectIsNull_work ( true, checker, testingObjectType, testingObjectName, componentToDisable );
			return true;
		}
		return false;
	}
	
	public static bool ObjectsIsNull (
		string checker,
		object[] testingObjects,
		string testingObjectType,
		string testingObjectName,
		MonoBehaviour componentToDisable = null )
	{
		if ( testingObjects == null )
		{
			ObjectIsNull_work ( true, checker, testingObjectType, testingObjectName, componentToDisable );
			return true;
		}
		return false;
	}
	
	private static void ObjectIsNull_work ( bool debugVar, object checker, string testingObjectTypeName, string testingObjectName, MonoBehaviour componentToDisable = null )
	{
		// Starts as "no context"; only a MonoBehaviour checker sets a real GameObject, so the
		// error then carries that object's path.
		GameObject context = dgo;
		string checkerObjectName = "(null)";
		string checkerName = checkerObjectName;
		
		
		if ( checker != null )
		{
			if ( checker is MonoBehaviour )
			{
				var componentChecker = checker as MonoBehaviour;
				checkerObjectName = componentChecker.transform.name;
				checkerName = componentChecker.GetType ().Name;
				context = componentChecker.gameObject;
			}
			if ( checker is string )
			{
				checkerName = checker as string;
				checkerObjectName = "(static)";
			}
		}

		// For example, "'Enemy' <AIController>: <Transform> 'target' is null!" for a checker
		// component on an object named Enemy.
		string msg = string.Format ( "'{2}' <{3}>: <{0}> '{1}' is null!", testingObjectTypeName, testingObjectName, checkerObjectName, checkerName );
		
		if ( componentToDisable != null )
		{
			msg += string.Format ( "\nComponent <{0}> on '{1}' has been automatically switched off due this", componentToDisable.GetType ().Name, componentToDisable.name );
			// The component is switched off before the error is logged, so it is already disabled
			// when LogEvent subscribers run.
			componentToDisable.enabled = false;
		}

		// Both paths call LogError with debugVar true, because every caller passes true.
		if ( context != dgo )
			LogError ( context, debugVar, msg );
		else
			LogError ( debugVar, msg );
	}
	
	
	/// <summary>
	/// Walks up the parents to the root and prepends each name, so Hand under Arm under Player
	/// gives "Player/Arm/Hand".
	/// </summary>
	public static string GetFullTransformName ( Transform tr )
	{
		if ( tr == null ) return "(null)";

		string name = tr.name;
		for ( Transform parent = tr.parent; parent != null; parent = parent.parent )
		{
			name = parent.name + "/" + name;
		}
		return name;
	}

	// for OnDrawGizmos
	public static void ShowGizmoRect ( Rect r )
	{
		// The corners are built at z = 0 from x, x + width, y and y + height, and the four lines
		// below join them into a closed outline.
		Vector3 topLeft = new Vector3 ( r.x, r.y, 0 );
		Vector3 topRight = new Vector3 ( r.x, r.y + r.height, 0 );
		Vector3 bottomLeft = new Vector3 ( r.x + r.width, r.y, 0 );
		Vector3 bottomRight = new Vector3 ( r.x + r.width, r.y + r.height, 0 );
		
		// Gizmos.DrawLine draws only while gizmos are being rendered, so this method is meant to
		// be called from OnDrawGizmos.
		Gizmos.DrawLine ( topLeft, bottomLeft );
		Gizmos.DrawLine ( bottomLeft, bottomRight );
		Gizmos.DrawLine ( bottomRight, topRight );
		Gizmos.DrawLine ( topRight, topLeft );
	}
}
