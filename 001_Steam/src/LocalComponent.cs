/*
 * Attribute that records what it targets: Manual by default, a chosen TargetType, or a specific
 * component or entity type. The component and entity constructors set GenerateInitializer, true
 * unless false is passed; the other constructors leave it false.
 */
using System;
using Quantum;

public class LocalComponent : Attribute {
  public enum TargetType {
    Manual,
    Single,
    Component,
    Entity,
  }

  public TargetType Type;
  public ComponentTypes ComponentType;
  public EntityTypes EntityType;
  public Boolean GenerateInitializer;

  public LocalComponent() {
    this.Type = TargetType.Manual;
  }
  public LocalComponent(TargetType type) {
    this.Type = type;
  }
  public LocalComponent(ComponentTypes type, Boolean generateInitializer = true) {
    this.Type = TargetType.Component;
    this.ComponentType = type;
    this.GenerateInitializer = generateInitializer;
  }
  public LocalComponent(EntityTypes type,Boolean generateInitializer = true) {
    this.Type = TargetType.Entity;
    this.EntityType = type;
    this.GenerateInitializer = generateInitializer;
  }
}
