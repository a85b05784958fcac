// Stand-in for the Etcetera plugin for Android (EtceteraAndroid, EtceteraAndroidManager): the photo album picker. The album holds one blank placeholder picture, picked at once.
using System;
using System.IO;
using StandIns;

public static class EtceteraAndroid
{
	public static int albumPictureWidth = 800, albumPictureHeight = 600;

	// Saves the picked picture, at the desired size (the album picture's own when 0), as NAME.png in a cache folder and hands its path to albumChooserSucceededEvent.
	public static void promptForPictureFromAlbum(int desiredWidth, int desiredHeight, string name)
	{
		string folder = Path.Combine(Path.GetTempPath(), "gameplan-album");
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, name + ".png");
		File.WriteAllBytes(path, BlankPicture.Png(desiredWidth > 0 ? desiredWidth : albumPictureWidth, desiredHeight > 0 ? desiredHeight : albumPictureHeight));
		EtceteraAndroidManager.AlbumChooserSucceeded(path);
	}
}

// The plugin's answers, as events the game listens to.
public static class EtceteraAndroidManager
{
	public static event Action<string> albumChooserSucceededEvent;

	internal static void AlbumChooserSucceeded(string path)
	{
		if (albumChooserSucceededEvent != null)
			albumChooserSucceededEvent(path);
	}
}
