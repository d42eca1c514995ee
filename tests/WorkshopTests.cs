/*
 * Tests drive the workshop scene through the Play harness with scripted commands (clicks on named
 * buttons, mouse positions, axis values, waits), then check the scene, the UI and the "Car" entry
 * in PlayerPrefs. Each test opens a Play in a using block. Where a test opens a second Play with
 * keepPrefs: true, it reads the save that the first Play left behind, so the two blocks must run
 * in that order. CameraMove.inst holds the picked block (activeBlock) and the selected block
 * (selectBlock), which several tests read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorkshopTests
{
    /// <summary>
    /// The car is looked up by its DriverBlock component on each access, so it always refers to the
    /// car in the scene that is open at that moment.
    /// </summary>
    static Transform Car
    {
        get { return Object.FindObjectOfType<DriverBlock>().transform; }
    }

    [Fact]
    public void StartSavesTheSceneCarAndRebuildsItFromTheSaveOnTheNextRunToo()
    {
        using (var play = new Play())
        {
            // The saved car holds '|'-separated entries, and the starting car gives three of them.
            Assert.Equal(3, PlayerPrefs.GetString("Car").Split('|').Length);
            Assert.Single(EngineHost.LiveObjects(), g => g.GetComponent<DriverBlock>() != null);
            Assert.Equal("DriverBlock", Car.name);
            Assert.Equal(new Vector3(0, 0, 1), Car.GetChild(1).localPosition);
            // A click at the screen centre with nothing picked selects the root. With ValBlock
            // picked, the next click there places a copy. ToMenu then writes the save.
            play.Run("click ToWorkshop", "mouse 400 300", "click TakeValBlock", "mouse 400 300", "click ToMenu");
        }
        using (var play = new Play(keepPrefs: true))
        {
            // The three loaded blocks plus the placed ValBlock make four children, so the save
            // written on ToMenu was the one rebuilt.
            Assert.Equal(4, Car.childCount);
            Assert.Equal("ValBlock", Car.GetChild(3).name);
            Assert.Equal(new Vector3(0, 0, -1), Car.GetChild(3).localPosition);
        }
    }

    [Fact]
    public void SwitchSavesTheCarShowsItsPanelAndEnablesTheCameraOnlyForTheWorkshop()
    {
        using (var play = new Play())
        {
            // The save is emptied first, so the check below can pass only if the switch itself
            // wrote the car.
            PlayerPrefs.SetString("Car", "");
            play.Run("click ToWorkshop");
            Assert.Equal(3, PlayerPrefs.GetString("Car").Split('|').Length);
            Assert.True(Play.Active("WorkshopPanel") && !Play.Active("MenuPanel") && CameraMove.inst.enabled);
            play.Run("click ToMenu");
            Assert.True(Play.Active("MenuPanel") && !Play.Active("WorkshopPanel") && !CameraMove.inst.enabled);
        }
    }

    [Fact]
    public void PaletteButtonPicksAndUnpicksItsBlockAndShowsWhichIsPicked()
    {
        using (var play = new Play())
        {
            // The wait gives the buttons time to update before their colours and outlines are
            // read.
            play.Run("click ToWorkshop", "mouse 400 300", "click TakeBlock", "wait 0.2");
            Assert.Equal("Block", CameraMove.inst.activeBlock.name);
            Assert.Null(CameraMove.inst.selectBlock);
            Assert.Equal(new Color(1, 1, 1, 1), Play.Get<Image>("TakeBlock").color);
            Assert.True(Play.Get<Outline>("TakeBlock").enabled);
            // A button that is not picked is drawn at half alpha with its outline off.
            Assert.Equal(new Color(1, 1, 1, 0.5f), Play.Get<Image>("TakeValBlock").color);
            Assert.False(Play.Get<Outline>("TakeValBlock").enabled);
            // Clicking the picked button again clears the pick.
            play.Run("click TakeBlock", "wait 0.2");
            Assert.True(CameraMove.inst.activeBlock == null);
            Assert.Equal(new Color(1, 1, 1, 0.5f), Play.Get<Image>("TakeBlock").color);
        }
    }

    [Fact]
    public void AxesMoveAndTurnTheCameraAndASelectionIsLookedAtAndMarked()
    {
        using (var play = new Play())
        {
            Transform cam = CameraMove.inst.transform;
            // The range allows for frame timing while Vertical is held at 1 for one second.
            play.Run("click ToWorkshop", "axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.InRange(cam.position.z, -3.1f, -2.9f);
            play.Run("axis Mouse X 10", "axis Mouse X 0");
            // A Mouse X value of 10 gives a yaw of 10 degrees, checked to three decimal places.
            Assert.Equal(10, cam.eulerAngles.y, 3);
            play.Run("mouse 400 300", "wait 0.1");
            Assert.Equal("DriverBlock", CameraMove.inst.selectBlock.name);
            // Selecting a block points the camera at it, and the camera's first child moves onto
            // the block at the origin.
            Assert.Equal(new Vector3(0, 0, 1), cam.forward);
            Assert.Equal(Vector3.zero, cam.GetChild(0).position);
        }
    }

    [Fact]
    public void ClickPutsACopyOfThePickedBlockOutFromTheClickedFaceOrSelects()
    {
        using (var play = new Play())
        {
            play.Run("click ToWorkshop", "click TakeBlock", "mouse 400 300");
            Transform placed = CameraMove.inst.selectBlock;
            Assert.Equal("Block(Clone)", placed.name);
            Assert.Equal(Car, placed.parent);
            // The copy sits one unit out from the face that was hit, and placing it clears the
            // pick.
            Assert.Equal(new Vector3(0, 0, -1), placed.position);
            Assert.Null(CameraMove.inst.activeBlock);
            // With nothing picked, a click on an existing block selects it instead of placing one.
            play.Run("mouse 495 300");
            Assert.Equal(Car.GetChild(0), CameraMove.inst.selectBlock);
        }
    }

    [Fact]
    public void DeleteRemovesTheSelectedBlockButNeverTheRoot()
    {
        using (var play = new Play())
        {
            // Delete with the root selected leaves the car and its three children in place.
            play.Run("click ToWorkshop", "mouse 400 300", "click Delete");
            Assert.True(Car != null && Car.childCount == 3);
            play.Run("click TakeBlock", "mouse 400 300", "click Delete");
            Assert.Equal(3, Car.childCount);
            Assert.True(CameraMove.inst.selectBlock == null);
        }
    }

    [Fact]
    public void TurnTurnsTheSelectedBlockAboutItsOwnAxisButNeverTheRoot()
    {
        using (var play = new Play())
        {
            // TurnY with the root selected leaves the car unrotated.
            play.Run("click ToWorkshop", "mouse 400 300", "click TurnY");
            Assert.Equal(Quaternion.identity.eulerAngles, Car.eulerAngles);
            play.Run("click TakeBlock", "mouse 400 300", "click TurnY", "click TurnX");
            // TurnY followed by TurnX leaves the placed block's forward pointing down.
            Assert.Equal(new Vector3(0, -1, 0), CameraMove.inst.selectBlock.forward);
        }
    }

    static ConfigurableJoint[] Joints(Transform block)
    {
        return block.GetComponents<ConfigurableJoint>();
    }

    [Fact]
    public void AValBlockLocksZOnItsFrontAndBackJointsBothWaysAfterOneSecond()
    {
        using (var play = new Play())
        {
            // At 0.5 s the Z motion is still free; the later wait takes the total past one second.
            play.Run("wait 0.5");
            Transform val = Car.GetChild(1);
            Assert.Equal(2, Joints(val).Length);
            Assert.All(Joints(val), j => Assert.Equal(ConfigurableJointMotion.Free, j.angularZMotion));
            Assert.All(Joints(val), j => Assert.Equal(ConfigurableJointMotion.Locked, j.angularXMotion));
            play.Run("wait 0.6");
            Assert.All(Joints(val), j => Assert.Equal(ConfigurableJointMotion.Locked, j.angularZMotion));
            // Only the root joint that connects to the ValBlock is locked. The root's other joint
            // stays free.
            Assert.Equal(ConfigurableJointMotion.Locked, Joints(Car).Single(j => j.connectedBody.transform == val).angularZMotion);
            Assert.Equal(ConfigurableJointMotion.Free, Joints(Car).Single(j => j.connectedBody.transform != val).angularZMotion);
        }
    }

    [Fact]
    public void AValBlockJoinedToAnotherValBlockLocksNothing()
    {
        using (new Play())
        {
            // The save holds two ValBlocks and nothing else; each entry is a block name followed
            // by seven numbers.
            PlayerPrefs.SetString("Car", "ValBlock;0;0;1;0;0;0;1|ValBlock;0;0;2;0;0;0;1");
            PlayerPrefs.Save();
        }
        using (var play = new Play(keepPrefs: true))
        {
            play.Run("wait 1.5");
            Assert.All(Car.GetComponentsInChildren<ConfigurableJoint>(), j => Assert.Equal(ConfigurableJointMotion.Free, j.angularZMotion));
        }
    }
}
