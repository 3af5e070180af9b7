using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the engine's part of loading the boot scene, then runs frames until the game itself has
// loaded the main menu, and prints what it did.
PlayerLoop.Load(BootScene.Build);
for (int frame = 0; frame < 10 && SceneManager.GetActiveScene().name != "Main"; frame++) PlayerLoop.Frame();

DataManager data = Singleton<DataManager>._instence;
Console.WriteLine($"units: {data.unitDatas.Length}, bosses: {data.bossDatas.Length}, main missions: {data.missionData.Length}");
Console.WriteLine($"language: {Singleton<UserData>._instence.saveData.currentLanguage}, tips: {data.tipData.size}");
Console.WriteLine($"save files in {Application.persistentDataPath}: {string.Join(", ", Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath), Path.GetFileName))}");
Console.WriteLine($"screen: {Screen.width}x{Screen.height}, full screen: {Screen.fullScreen}");
Console.WriteLine($"active scene: {SceneManager.GetActiveScene().name}");
