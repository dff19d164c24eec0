/*
 * A menu avatar whose visibility, collider, animation, pose and collider shape are set per menu
 * section through SetupForSection. One overload copies that whole state from another avatar, which
 * the avatar collection uses when a new instance takes an old one's place. In debug builds,
 * Initialize starts a periodic check that warns when the avatar is missing from the manager's
 * avatar list or was never set up for a section.
 */
using System;
using UnityEngine;

[RequireComponent( typeof(BoxCollider), typeof(OffsetAnimationTime) )]
[Serializable]
public class MainMenuAvatar : MonoBehaviour
{
	[NonSerialized]
	public bool debugWasSetupForSection = false;

	private bool isVisible = false;
	public bool IsVisible {
		get { return isVisible; }
		private set {
			isVisible = value;
			Helpers.EnableRenderersOnChildren( transform, value );
		}
	}

	public bool IsColliderEnabled {
		get { return collider.enabled; }
		private set { collider.enabled = value; }
	}

	private AvatarInformation avatarInfo;
	public AvatarInformation AvatarInfo {
		get { return new AvatarInformation( avatarInfo ); }
	}

	public bool UsesSmallCollider { get; private set; }

	public string AnimName { get; private set; }

	public void Destroy()
	{
		DestroyImmediate( gameObject );
	}

	private void Start()
	{
		transform.parent = MainMenuManager.Instance.MenuData.transform;
	}

	public void Initialize( AvatarInformation _avatarInfo ) {

		avatarInfo = new AvatarInformation( _avatarInfo );

		if ( !Debug.isDebugBuild )
			return;

		// The check is only scheduled in debug builds, first after 1 second and then every second.
		InvokeRepeating( Helpers.NameOf( new Action( CheckValidity ) ), 1, 1 );
	}

	public void DisableForSection()
	{
		IsVisible = false;
		IsColliderEnabled = false;
		// Disabling counts as a setup, so CheckValidity does not warn about hidden avatars.
		debugWasSetupForSection = true;
	}

	public void SetupForSection( Transform _transform )
	{
		this.SetupForSection
		(
			true,
			false,
			false,
			MainMenuManager.Instance.idleAvatarAnimName,
			_transform
		);
	}

	public void SetupForSection( bool visible, bool colliderEnabled, bool smallCollider, string animName, Transform _transform )
	{
		IsVisible = visible;
		IsColliderEnabled = colliderEnabled;
		AnimName = animName;
		animation.Play( animName );

		GetComponent<OffsetAnimationTime>().ChangeAnimPosition();
		transform.localPosition = _transform.localPosition;
		transform.localEulerAngles = _transform.localEulerAngles;

		// The small collider scales with the avatar: at localScale.y 1.4 the center sits at y 1
		// and the height is 2.1. Otherwise a fixed 0.45 by 2 by 0.45 box is centered at y 1.
		if ( smallCollider )
		{
			UsesSmallCollider = true;
			( (BoxCollider) collider ).center = new Vector3( 0, transform.localScale.y / 1.4f, 0 );
			( (BoxCollider) collider ).size = new Vector3( 0.45f, transform.localScale.y * 1.5f, 0.45f );
		}
		else
		{
			UsesSmallCollider = false;
			( (BoxCollider) collider ).center = new Vector3( 0, 1f, 0 );
			( (BoxCollider) collider ).size = new Vector3( 0.45f, 2f, 0.45f );
		}

		debugWasSetupForSection = true;
	}

	public void SetupForSection( MainMenuAvatar original )
	{
		this.SetupForSection
		(
			original.isVisible,
			original.IsColliderEnabled,
			original.UsesSmallCollider,
			original.AnimName,
			original.transform
		);
	}

	private void CheckValidity()
	{
		if ( !MainMenuManager.Instance.HasInitialized )
			return;

		if ( !MainMenuManager.Instance.Avatars.AllAvatars.Contains( this ) )
			Debug.LogWarning( "Unreferenced avatar", this );

		if ( !debugWasSetupForSection )
			Debug.LogWarning( "Avatar not setup for section", this );
	}
}
