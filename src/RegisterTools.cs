/*
 * Holds transform snapshots in serializable form: TransformValue keeps local position, rotation
 * and scale as float arrays behind Vector3 and Quaternion properties, and the three key classes
 * pair a string key with one value, a list of values or a list of keyed values. Parameterless
 * constructors chain to ones that set an empty key and an allocated list or value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
//Only purpose of this class is keeping track of all transforms that are created and registering those that need registering 
public class TransforValueKey
{
	public string key;
	public List<TransformValue> value;

	public TransforValueKey() : this(string.Empty) { }
	public TransforValueKey(string key)
    {
        this.key = key;
        this.value = new List<TransformValue>();
    }
}

[Serializable]
public class TransformValue{

	float[] position;
	float[] rotation;
	float[] scale;
    /// <summary>
    /// Allocates the arrays every property setter writes into; the other constructors chain here
    /// first, or the setters would hit null arrays.
    /// </summary>
    public TransformValue(){
    	this.position = new float[3];
		this.rotation = new float[4];
		this.scale = new float[3];
    }
    /// <summary>
    /// Uses local values, so the snapshot is relative to the transform's parent.
    /// </summary>
    public TransformValue(Transform transform):this(transform.localPosition, transform.localRotation, transform.localScale){
    }

    public TransformValue(Vector3 position, Quaternion rotation, Vector3 scale) : this(){
    	this.Position = position;
    	this.Rotation = rotation;
    	this.Scale = scale;
    }

    /// <summary>
    /// Each get builds a new Vector3, so changing a returned value leaves the stored floats
    /// untouched; assign the property back to update.
    /// </summary>
    public Vector3 Position{
    	get{
    		return new Vector3(position[0],position[1],position[2]);	
    	}
    	set{
    		for(int i=0;i<3;i++){
    			position[i] = value[i];
    		}
    	}
    }
    public Quaternion Rotation{
    	get{
    		return new Quaternion(rotation[0],rotation[1],rotation[2],rotation[3]);
    	}
    	// Copies components by index 0 to 3, which for Quaternion are x, y, z, w, matching the
    	// getter's argument order.
    	set{
    		for(int i=0;i<4;i++){
    			rotation[i] = value[i];
    		}
    	}
    }
    public Vector3 Scale{
    	get{
    		return new Vector3(scale[0],scale[1],scale[2]);
    	}
    	set{
    		for(int i=0;i<3;i++){
    			scale[i] = value[i];
    		}
    	}
    }
	
	
}

[Serializable]
public class TransformValueKey{
	
	public string key;
	public TransformValue value;
	
	public TransformValueKey() : this(string.Empty, new TransformValue()) { }
	public TransformValueKey(string key, TransformValue value)
    {
        this.key = key;
        this.value = value;
    }
}

[Serializable]
//Only purpose of this class is keeping track of all transforms that are created and registering those that need registering 
public class TransformValuesKey
{
	public string key;
	public List<TransformValueKey> value;

	public TransformValuesKey() : this(string.Empty) { }
	public TransformValuesKey(string key)
    {
        this.key = key;
        this.value = new List<TransformValueKey>();
    }
}
