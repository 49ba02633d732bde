/*
 * Shovel tool that works on the pivot tile of the selected soil. While it is held, it previews the
 * result: it raises potentialWater for a watered tile when water is below max, and tints the
 * plant's current stage object. While the left button is held, it removes the tile's water and any
 * plant that is not ready to harvest. Removing a stage 0 plant returns its seed, and the dig sound
 * played depends on whether water, a plant, or both were removed.
 */
using UnityEngine;

public class LittleShovel : ITool
{
    /// <summary>
    /// Only one stage object is tinted at a time, and it is reverted as soon as the selection moves
    /// to a different object.
    /// </summary>
    GameObject objectToDestroy; //Game object to remove from being highlighted

    public override void UpdateTool(bool controlsEnabled, bool isHeld, GameObject selectedObject)
    {        
        //Clean up highlighting of previously selected crop
        if(objectToDestroy && objectToDestroy != selectedObject) {
            objectToDestroy.GetComponent<ChangeChildColor>().RevertColor();
            objectToDestroy = null;
        }

        if(isHeld) {
            // checking for tool highlighting
            if(selectedObject && selectedObject.CompareTag("SoilTile")) {
                if(controlsEnabled) {
                    // GetPivotTile maps any tile of a multi-tile crop to the tile that stores the
                    // crop, so pointing at any part of the crop acts on the whole plant.
                    Tile tile = this.gameManager.GetTileMap().GetPivotTile(selectedObject.GetComponent<Tile>());
                    if(tile.GetWatered() && this.gameManager.water < this.gameManager.waterMax) {
                        gameManager.potentialWater++;
                    }
                    if(tile.GetOccupyingPlant() != null && tile.GetStage() != -1) {
                        // Stage objects are children of the tile's first child, named cropName +
                        // "(Stage" + (stage + 1) + ")". A crop named X at stage 0 is therefore
                        // found as "X(Stage1)".
                        objectToDestroy = tile.gameObject.transform.GetChild(0).Find(tile.GetOccupyingPlant().cropName + "(Stage" + (tile.GetStage() + 1) + ")").gameObject;
                        objectToDestroy.GetComponent<ChangeChildColor>().ChangeColor(new Color(255, 0, 0));
                    }
                }
            }

            // shovel off plant and replenish some water if it already was watered
            if(Input.GetMouseButton(0) && selectedObject && selectedObject.CompareTag("SoilTile") && this.gameManager.controlsEnabled) {
                // The GetMouseButton test above is true on every frame the button is held, so
                // dragging across tiles clears each one in turn.
                Tile tile = this.gameManager.GetTileMap().GetPivotTile(selectedObject.GetComponent<Tile>());
                if( !tile.IsReadyToHarvest() ) {
                    bool removedWater = false;
                    bool destroyedPlant = false;
                    if(tile.GetWatered())
                    {
                        this.gameManager.WaterTile(tile.gameObject, false);
                        VfxManager.PlayParticleEffect("Water", tile.coordinates);
                        removedWater = true;
                    }
                    Crop occupyingPlant = tile.GetOccupyingPlant();
                    if( null != occupyingPlant ) {
                        //if the player is allowed to get more seeds
                        if( tile.GetStage() == 0 ) {
                            // Seeds are only refunded at stage 0. A crop with no matching seed
                            // entry, or a seed at INFINITE_SEEDS, is left unchanged.
                            int seedIndex = playerInventory.seeds.FindIndex(seed => seed.crop.cropName == occupyingPlant.cropName);
                            if(-1 != seedIndex) {
                                Seed seed = playerInventory.seeds[seedIndex];
                                if(PlayerInventory.INFINITE_SEEDS != seed.count) {
                                    seed.count = seed.count + 1;
                                    UISeedCount.GetUISeedCount(seed.crop).IncrementCount();
                                    // seed is a local taken from the list, so the raised count is
                                    // stored back at seedIndex. This holds whether Seed is a
                                    // struct or a class.
                                    playerInventory.seeds[seedIndex] = seed;
                                }
                            }
                        }
                        tile.SetOccupyingPlant( null );
                        VfxManager.PlayParticleEffect("Dirt", tile.coordinates);
                        // The glow effect is stopped and its ID reset to -1, which is the value
                        // other code checks before starting a new glow.
                        if(tile.glowParticlesInstanceID != -1) {
                            VfxManager.StopParticleEffect(tile.glowParticlesInstanceID);
                            tile.glowParticlesInstanceID = -1;
                        }
                        destroyedPlant = true;
                    }
                    
                    // No sound is posted when the tile had neither water nor a plant.
                    if(removedWater && destroyedPlant) {
                        AkSoundEngine.PostEvent("Play_Dig_Both", this.gameObject);
                    }
                    else if (removedWater) {
                        AkSoundEngine.PostEvent("Play_Dig_Water", this.gameObject);
                    }
                    else if (destroyedPlant) {
                        AkSoundEngine.PostEvent("Play_Dig_Soil", this.gameObject);
                    }
                }
            }
        }
    }
}
