/*
 * Holds the popup messages as static readonly strings, grouped by screen. Embedded \n sequences
 * split a message into lines. Some messages carry numbered placeholders such as {0}, which show
 * literally unless the string is formatted first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Contains definitions for popupmessages
/// </summary>
public static class PopupText {
	
	// Purchases
	public static readonly string ANDROID_BILLING_INIT			= "Initialising billing service...";
	/// <summary>
	/// Because these are static readonly rather than const, callers read the value from this class
	/// at run time instead of having it copied in. They also cannot be used as case labels or
	/// attribute arguments.
	/// </summary>
	public static readonly string ANDROID_BILLING_UNSUPPORTED	= "In-App Purchase Billing is not supported";
	public static readonly string PURCHUASE_NOT_FOUND			= "Previous purchase not found";
	public static readonly string PURCHUASE_REQUESTING_DATA		= "Requesting purchase.\nPlease wait...";
	public static readonly string PURCHUASE_RESTORING			= "Restoring...";
	public static readonly string PURCHUASE_PURCHUASING			= "Purchasing...";
	/// <summary>
	/// The RGBA(...) segments are part of the string value itself, so whatever draws this text must
	/// interpret them or they appear verbatim. The \n\n leaves a blank line after the heading.
	/// </summary>
	public static readonly string PURCHUASE_SUCCESS				= "RGBA(0.770, 0.840, 0.180, 1.000)Congratulations!\n\nRGBA(1, 1, 1, 1)You have unlocked GamePlan and now have\nunlimited access to all features. Thank you for\nsupporting GamePlan. We'd be delighted to hear\nyour feedback or suggestions.";
	public static readonly string PURCHUASE_PRODUCT_ERROR		= "Purchasing error.";
	public static readonly string PURCHUASE_PRODUCT_REQUEST_ERROR = "Requesting product error.";
	public static readonly string PURCHUASE_PARENTAL_WARNING	= "Unable to make purchases.\nCheck parental control settings.";
	/// <summary>
	/// Starts with a space, which shows as indentation before the first line.
	/// </summary>
	public static readonly string NO_VALID_HOST 				= " Exiting room...\nAll hosts have left the room. GamePlan 'viewer' users\nhave been disconnected. Please UNLOCK GamePlan\nto allow hosting abilities and other features.";
	public static readonly string ANDROID_BILLING_REFUND		= "Product was refunded";
	
	// Custom Maps
	public static readonly string MAP_LOAD_ERROR		= "Map was not loaded.\nLeaving game.";
	public static readonly string MAP_UPDATE 			= "New version of this map is available.\nUpdate now?";
	public static readonly string DELETION_EXCEPTION	= "This element cannot be deleted.";
	public static readonly string RELOADING_MAP			= "Reloading map...";
	public static readonly string RELOADING_MAP_ERROR	= "Error reloading map.";
	public static readonly string QUIT_WARNING 			= "Are you sure you want to close the application?";
	public static readonly string CLEAR_WARNING			= "Are you sure you want to clear your layer?\nThis action cannot be undone.";
	public static readonly string NO_MAP_WARNING		= "Load map before starting room";
	/// <summary>
	/// The space after the first line break carries over as indentation on the second line.
	/// </summary>
	public static readonly string HELP_MAP_WARNING		= "You cannot create a multiplayer session\n with the help screen.\n\nPlease download maps from the MapLocker first\nthen select them in your maps, or import\nfrom your photo album to host a session.";
	
	// GameView
	public static readonly string OPENING_KEYBOARD = "Opening keyboard...";
	public static readonly string GAME_SYNCH_ERROR = "SYNCHRONISATION ERROR.";
	/// <summary>
	/// Takes one argument as {0}. Calling string.Format with this format and no arguments throws
	/// FormatException.
	/// </summary>
	public static readonly string GAME_QUEUE_ERROR = "Queue error\n{0}";
	public static readonly string GAME_IGN_ERROR   = "IGN events error\n{0}";
	
	// AllMaps, MyMaps
	public static readonly string INIT_MAPS					= "Preparing maps...\nThis is done only once per installation.";
	public static readonly string INIT_MAPS_SUCCESS			= "Initiation successful";
	public static readonly string INIT_MAPS_FAILURE			= "Initiation error";
	
	public static readonly string INSTALL_MAP_START    		= "Installing map\n{0}";
	/// <summary>
	/// Needs two arguments, and the % sign is plain text. For example, "Forest" and 40 give
	/// "Installing map\nForest (40%)".
	/// </summary>
	public static readonly string INSTALL_MAP_DOWNLOAD 		= "Installing map\n{0} ({1}%)";
	public static readonly string INSTALL_MAP_SUCCESS  		= "Map installed successfully";
	public static readonly string INSTALL_MAP_FAILURE  		= "Map failed to install.";
	
	/// <summary>
	/// The position and total come before the map name. For example, 2, 5 and "Forest" give
	/// "Installing map (2/5)\nForest".
	/// </summary>
	public static readonly string INSTALL_MAP_PACK_START    = "Installing map ({0}/{1})\n{2}";
	/// <summary>
	/// Same as the start message, plus a fourth argument {3} for the percentage. For example, 2, 5,
	/// "Forest" and 40 end in "Forest (40%)".
	/// </summary>
	public static readonly string INSTALL_MAP_PACK_DOWNLOAD = "Installing map ({0}/{1})\n{2} ({3}%)";
	/// <summary>
	/// Uses the same three arguments, in the same order, as the pack start message.
	/// </summary>
	public static readonly string INSTALL_MAP_PACK_SAVE     = "Saving map ({0}/{1})\n{2}";
	public static readonly string INSTALL_MAP_PACK_SUCCESS  = "All maps installed successfully";
	/// <summary>
	/// Takes two counts. For example, 3 and 1 give "3 maps installed.\n1 failed to install.".
	/// </summary>
	public static readonly string INSTALL_MAP_PACK_FAILURE  = "{0} maps installed.\n{1} failed to install.";
	
	public static readonly string LOADING_MAP				= "Loading map...";
	public static readonly string LOADING_MAP_ERROR			= "Error loading map";
	public static readonly string LOADING_LAST_MAP_ERROR	= "Error loading last used map";
	public static readonly string LOADING_DEFAULT_MAP_ERROR	= "Error loading default map";
	
	public static readonly string NO_INTERNET				= "Error.\nNo internet connection.";
	public static readonly string NO_GENUINE_TEST			= "Error.\nCannot check license.";
	public static readonly string NO_LICENSE				= "Error.\nIncorrect application license.";
	public static readonly string LICENSE_CHECK				= "Checking application license...";
	
	// OptionsMenu
	public static readonly string IN_SESSION_NAME_CHANGE	= "Username cannot be changed during a session";
	public static readonly string CUSTOM_IMAGE_SELECTED		= "Processing image";
	public static readonly string CUSTOM_IMAGE_RESIZE		= "Resizing image...";
	public static readonly string CUSTOM_IMAGE_SAVE			= "Saving image...";
	public static readonly string NO_NEW_MAPS				= "All available maps are installed";
	
	public static readonly string FETCH_SHOP_DATA				= "Downloading MapLocker data";
	public static readonly string FETCH_SHOP_DATA_ERROR			= "Error downloading MapLocker data.";
	public static readonly string PROCESS_SHOP_DATA_ERROR		= "Error processing MapLocker data.";
	
	public static readonly string OLD_SESSION_RECONNECT_QUESTION= "Previous session still in progress.\nReconnect?";
	public static readonly string OLD_SESSION_ENDED				= "Previous session has ended";
	
	public static readonly string CUSTOM_MAP_LOAD_ERROR			= "Error loading custom map";
	public static readonly string CUSTOM_MAP_UPLOAD_QUESTION	= "Upload map to server?\n(Required for multiplayer session)";
	public static readonly string CUSTOM_MAP_UPLOAD				= "Uploading image...";
	public static readonly string CUSTOM_MAP_UPLOAD_SUCCESS		= "Map upload successful";
	public static readonly string CUSTOM_MAP_UPLOAD_ERROR		= "Map upload error";
	public static readonly string CUSTOM_MAP_UPLOAD_AUTHORIZATION= "Awaiting upload authorisation...";
	public static readonly string CUSTOM_MAP_UPLOAD_AUTHORIZATION_ERROR= "Upload authorisation error";
	public static readonly string CUSTOM_MAP_EXISTANCE_CHECK	= "Checking if file still exists";
	public static readonly string NOT_HOST_MAP_LOAD_WARNING		= "Loading new map will cause\nleaving the current session. Continue?";

	// MultiplayerMenu
	public static readonly string NEW_SESSION_ROOM_NAME_WARNING	= "Set a ROOM NAME before starting session";
	public static readonly string NEW_SESSION_USERNAME_WARNING	= "Set a USERNAME before starting session";
	public static readonly string NEW_SESSION_ROOM_EXISTS		= "Room by this name already exists";
	
	public static readonly string JOIN_SESSION_USERNAME_WARNING	= "Set a USERNAME before joining session";
	public static readonly string JOIN_SESSION_FULL_ROOM		= "Room is full";
	public static readonly string JOIN_SESSION_ENTERING_ROOM	= "Entering room...";
	/// <summary>
	/// The space after the line break indents the second line.
	/// </summary>
	public static readonly string JOIN_SESSION_NETWORK_VERSION	= "Application version error.\n Host is using different version.";
	public static readonly string JOIN_SESSION_PASSWORD_REQUIRED= "Password required";
	public static readonly string JOIN_SESSION_PASSWORD_WRONG	= "Password incorrect. Try again?";
	public static readonly string JOIN_SESSION_ROOM_NOT_EXISTS	= "Room by this name does not exist";
	
	public static readonly string SESSION_ROOM_PARAMETERS		= "Awaiting room parameters...";
	public static readonly string SESSION_ROOM_PARAMETERS_ERROR	= "Room parameters error";
	
	/// <summary>
	/// Takes two numbers. For example, 2 and 5 give "Synchronising session state (Retries: 2/5)".
	/// </summary>
	public static readonly string GAME_STATE_SYNCH				= "Synchronising session state (Retries: {0}/{1})";
	public static readonly string GAME_STATE_SYNCH_ERROR		= "Synchronisation error";
	public static readonly string GAME_STATE_SYNCH_ERROR_TIMEOUT= "Synchronisation timeout error";
	
	public static readonly string SERVER_CONNECTING				= "Connecting to server...";
	public static readonly string SERVER_CONNECTING_TIMEOUT		= "Connecting to server timeout";
	public static readonly string SERVER_CONNECTING_LOBBY		= "Connecting to lobby...";
	
	// External services
	public static readonly string NO_EMAIL_MESSAGE 				= "Please configure email client first";
	public static readonly string EMAIL_SENDING					= "Sending email...";
	public static readonly string EMAIL_SENDING_DONE 			= "Email sent";
	public static readonly string FACEBOOK_LOGIN_FAILED 		= "Facebook login failed";
	public static readonly string FACEBOOK_POST_FAILED 			= "Facebook posting failed";
	public static readonly string FACEBOOK_POSTING 				= "Posting message to Facebook...";
	public static readonly string FACEBOOK_POSTING_DONE 		= "Thank you for sharing with your\nFacebook friends!";
	public static readonly string FACEBOOK_DIALOG_ERROR			= "Facebook dialog error";
	public static readonly string TWITTER_LOGIN_FAILED 			= "Twitter login failed";
	public static readonly string TWITTER_SEND_QUESTION			= "Tweet composed message?";
	public static readonly string TWITTER_POST_FAILED 			= "Twitter posting failed";
	public static readonly string TWITTER_POST_CANCELED			= "Twitter posting canceled";
	public static readonly string TWITTER_POSTING 				= "Posting message to Tweeter...";
	public static readonly string TWITTER_POSTING_DONE 			= "Thank you for sharing with your\nTwitter friends!";
	
	public static readonly string TWITTER_LOGIN_AWAIT 			= "Waiting for message...";
	public static readonly string TWITTER_LOGIN_OPEN 			= "Opening Twitter service...";
	/// <summary>
	/// The space after the line break indents the second line.
	/// </summary>
	public static readonly string TWITTER_LOGIN_TITLE 			= "Log in to your Twitter account\n to tweet about GamePlan!";
	public static readonly string TWITTER_NOT_SUPPORTED 		= "Twitter not supported on this\nverison of iOS";
	
	public static readonly string TWITTER_NOT_CONFIGURED 		= "No configured twitter accounts found.\nGo to settings now?";
	
	public static readonly string CLOSE_SESSION_QUESTION		= "Are you sure you want to close session?\nAnother user will be given host status.";
}
