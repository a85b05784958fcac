using System.Threading;
using UnityEngine;
using Xunit;

public class MapStoreTests
{
	[Fact]
	public void WebRequestFindsServedFilesAndMissesOthers()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			Assert.True(WebRequest.FileExistsOnServer(store.URL + "/gameplan/maps/FRL-01.jpg"));
			Assert.False(WebRequest.FileExistsOnServer(store.URL + "/gameplan/maps/NONE-01.jpg"));
			string headers = WebRequest.MakeHeadRequest(store.URL + "/gameplan/maps/list.txt");
			Assert.Equal("200", WebRequest.ExtractResponseCode(headers));
			Assert.EndsWith("\r\n\r\n", headers);	// only the bytes read, not the whole buffer

			ManualResetEvent answered = new ManualResetEvent(false);
			bool exists = false;
			WebRequest.BeginFileExistsOnServer(store.URL + "/gameplan/maps/DUN-02_thumb.png", result => { exists = result; answered.Set(); });
			Assert.True(answered.WaitOne(5000));
			Assert.True(exists);
		}
	}
}
