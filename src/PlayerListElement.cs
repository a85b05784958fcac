/*
 * One player row in a list. It shows the name text, a background tinted to the player's tool
 * color, a host mark, and a normal or lite icon chosen by app version. Assigning Tool subscribes
 * to that tool's settings color event, so later color changes repaint the background. Awake must
 * run before any color is set, because it resolves the text component and replaces the background
 * mesh that tinting writes into.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class PlayerListElement : Button {

	public MeshFilter background;
	
	private ToolManager tool;
	private Settings localSettings;

	private int appVersion;

	[SerializeField]
	private SpriteText text;

	public Animation2D icon;
	public Animation2D hostMark;
	public Animation2D liteIcon;
	public ToolManager Tool {
		get {
			return tool;
		}
		// Detaches from the previous settings first, so a replaced tool no longer repaints this
		// row; the background is visible only while a tool is set.
		set {
			if( localSettings != null ) {
				localSettings.ColorChanged -= HandleToolToolSettingsColorChanged;
				localSettings = null;
			}

			tool = value;
			if( tool != null ) {
				localSettings = tool.ToolSettings;
				localSettings.ColorChanged += HandleToolToolSettingsColorChanged;
				background.gameObject.renderer.enabled = true;
			}
			else {
				background.gameObject.renderer.enabled = false;
			}
		}
	}

	public string PlayerName {
		get {
			return text.Text;
		}
		set {
			text.Text = value;
		}
	}

	public Color BGColor {
		get {
			// Reads only the first vertex color, since SetColors gives every vertex the same
			// color.
			return background.sharedMesh.colors[0];
		}

		set {
			SetColors( background.sharedMesh, value) ;
		}
	}

	public int PlayerAppVersion {
		get {
			return appVersion;
		}

		set {
			Debug.Log( "APP VERSION " + value );
			appVersion = value;
			// Only an exact match with the lite value shows the lite icon; any other value,
			// negatives included, shows the normal icon.
			if( appVersion >= 0 && appVersion == (int)AppVersion.Lite ) {
				icon.gameObject.renderer.enabled = false;
				liteIcon.gameObject.renderer.enabled = true;
				Debug.Log( "ERE" );
			}
			else {
				icon.gameObject.renderer.enabled = true;
				liteIcon.gameObject.renderer.enabled = false;
			}
		}
	}

	protected override void Awake() {
		base.Awake();
		InitText();
		// SetColors writes into sharedMesh, so the mesh is swapped for the one Util.CreateMeshCopy
		// returns before any tinting.
		background.sharedMesh = Util.CreateMeshCopy( background.sharedMesh );
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if( localSettings != null ) {
			tool.ToolSettings.ColorChanged -= HandleToolToolSettingsColorChanged;
		}
	}

	private void HandleToolToolSettingsColorChanged( Color color ) {
		BGColor = color;
	}

	private void InitText() {
		// Falls back to the SpriteText that RequireComponent guarantees when the serialized field
		// is unassigned.
		if( text == null ) {
			text = GetComponent<SpriteText>();
		}
	}

	private void SetColors( Mesh mesh, Color col ) {
		Color[] colors = new Color[ mesh.vertices.Length ];
		for( int i = 0; i < mesh.vertices.Length; i++ ) {
			colors[ i ] = col;
		}
		
		mesh.colors = colors; 
	}

	public void MarkHost( bool state ) {
		hostMark.renderer.enabled = state;
	}
}
