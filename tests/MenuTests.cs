using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MenuTests {

	[Fact]
	public void BootLitLesReglagesEtChargeLeMenuApres01s () {
		File.WriteAllText(Jeu.preferences, "sound=0");
		Jeu.Demarrer(false);
		Jeu.Faire("wait 0.067");
		Assert.Equal("Boot", Application.loadedLevelName);
		Assert.Equal(0, StoredData.sound);
		Jeu.Faire("wait 0.067");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
