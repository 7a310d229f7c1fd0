/*
 * Writes a save file that holds a System.Version through BinaryFormatter in a temporary data
 * folder, then expects loadGame to throw SerializationException with the game's message. Tests run
 * one at a time because the static scene, data path, Random and Console are shared.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFileTests
{
    [Fact]
    public void LoadRefusesATypeFromOutsideTheGame()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        using (FileStream file = File.Create(Application.persistentDataPath + "/theServiverGameSaveFile.dat"))
        {
            new BinaryFormatter().Serialize(file, new Version(1, 2));
        }
        GameObject.NewScene();
        eventCont controller = new GameObject("controller").AddComponent<eventCont>();
        SerializationException e = Assert.Throws<SerializationException>(() => controller.loadGame());
        Assert.StartsWith("Unexpected type in save file", e.Message);
    }
}
