using System;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Valve.VR
{
	/// <summary>
	/// Sequential layout keeps the declared field order. Reordering or inserting fields would break
	/// the match with the native OpenVR structs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct AppOverrideKeys_t
	{
		/// <summary>
		/// These hold raw native string pointers and must be marshalled to strings by the caller.
		/// </summary>
		public /*System.String*/ IntPtr pchKey;
		public /*System.String*/ IntPtr pchValue;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CameraVideoStreamFrameHeader_t
	{
		public EVRTrackedCameraFrameType eFrameType;

		public uint nWidth;
		public uint nHeight;
		public uint nBytesPerPixel;

		public uint nFrameSequence;
		
		/// <summary>
		/// The pose is embedded by value, so its size is part of this header's native layout.
		/// </summary>
		public TrackedDevicePose_t standingTrackedDevicePose;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DistortionCoordinates_t
	{
		public float rfRed0;
		public float rfRed1;
		public float rfGreen0;
		public float rfGreen1;
		public float rfBlue0;
		public float rfBlue1;
	}

	/// <summary>
	/// There is one native interface pointer per OpenVR interface, in the native order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct COpenVRContext
	{
		public System.IntPtr m_pVRSystem;
		public System.IntPtr m_pVRChaperone;
		public System.IntPtr m_pVRChaperoneSetup;
		public System.IntPtr m_pVRCompositor;
		public System.IntPtr m_pVROverlay;
		public System.IntPtr m_pVRResources;
		public System.IntPtr m_pVRRenderModels;
		public System.IntPtr m_pVRExtendedDisplay;
		public System.IntPtr m_pVRSettings;
		public System.IntPtr m_pVRApplications;
		public System.IntPtr m_pVRTrackedCamera;
		public System.IntPtr m_pVRScreenshots;
	}

	/// <summary>
	/// These numbers cross into native OpenVR calls, so they must keep their exact values. 3 is
	/// unused, and Other lies above Count.
	/// </summary>
	public enum ETrackedDeviceClass
	{
		Invalid = 0,	// the ID was not valid.
		HMD = 1,		// Head-Mounted Displays
		Controller = 2,	// Tracked controllers
		TrackingReference = 4,	// Camera and base stations that serve as tracking reference points
		Count = 5,	    // This isn't a class that will ever be returned by GetTrackedDeviceClass().
                        // instead it is a way for clients to quickly loop over all valid classes
		Other = 1000,
	}

	public enum ETrackedControllerRole
	{
		Invalid = 0,	// Invalid value for controller type
		LeftHand = 1,	// Tracked device associated with the left hand
		RightHand = 2,	// Tracked device associated with the right hand
	};

	public enum ETrackingUniverseOrigin
	{
		TrackingUniverseSeated = 0,			// Poses are provided relative to the seated zero pose
		TrackingUniverseStanding = 1,		// Poses are provided relative to the safe bounds configured by the user
		TrackingUniverseRawAndUncalibrated = 2,	// Poses are provided in the coordinate system defined by the driver. It has Y up and is unified for devices of the same driver. You usually don't want this one.
	};

	/// <summary>
	/// Values are grouped by hundreds: 1xx means calibrating and 2xx means running.
	/// </summary>
	public enum ETrackingResult
	{
		Uninitialized = 1,

		Calibrating_InProgress = 100,
		Calibrating_OutOfRange = 101,

		Running_OK = 200,
		Running_OutOfRange = 201,
	};

	public enum EChaperoneConfigFile
	{
		Live = 1,       // The live chaperone config, used by most applications and games
		Temp = 2,       // The temporary chaperone config, used to live-preview collision bounds in room setup
	};

	/// <summary>
	/// This is a bit flag, so more flags would take further powers of two.
	/// </summary>
	public enum EChaperoneImportFlags
	{
		EChaperoneImport_BoundsOnly = 0x0001,
	};

	public enum EGraphicsAPIConvention
	{
		API_DirectX = 0, // Normalized Z goes from 0 at the viewer to 1 at the far clip plane
		API_OpenGL = 1, // Normalized Z goes from 1 at the viewer to -1 at the far clip plane
	};

	public enum EColorSpace
	{
		Auto = 0,  // Assumes 'gamma' for 8-bit per component formats, otherwise 'linear'.  This mode was the original default.
		Gamma = 1, // Texture data can be displayed directly on the display without any conversion (a.k.a. display native format).
		Linear = 2, // Same as gamma but has been converted to a linear representation using DirectX's sRGB decode mode (or equivalent).  
	};

	public enum EDeviceActivityLevel
	{
		k_EDeviceActivityLevel_Unknown = -1,
		k_EDeviceActivityLevel_Idle = 0,
		k_EDeviceActivityLevel_UserInteraction = 1,
		k_EDeviceActivityLevel_UserInteraction_Timeout = 2,
		k_EDeviceActivityLevel_Standby = 3,
	};

	/// <summary>
	/// Implicit numbering runs from 0 to 5, with COUNT equal to the number of styles.
	/// </summary>
	public enum ECollisionBoundsStyle
	{
		COLLISION_BOUNDS_STYLE_BEGINNER = 0,
		COLLISION_BOUNDS_STYLE_INTERMEDIATE,
		COLLISION_BOUNDS_STYLE_SQUARES,
		COLLISION_BOUNDS_STYLE_ADVANCED,
		COLLISION_BOUNDS_STYLE_NONE,
		COLLISION_BOUNDS_STYLE_COUNT
	};

	public enum EOverlayDirection
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3,

		/// <summary>
		/// Count is the number of directions, not a direction.
		/// </summary>
		Count  = 4,
	};

	public enum EGamepadTextInputMode
	{
		k_EGamepadTextInputModeNormal = 0,
		k_EGamepadTextInputModePassword = 1,
		k_EGamepadTextInputModeSubmit = 2,
	};

	public enum EGamepadTextInputLineMode
	{
		k_EGamepadTextInputLineModeSingleLine = 0,
		k_EGamepadTextInputLineModeMultipleLines = 1,
	};
}
