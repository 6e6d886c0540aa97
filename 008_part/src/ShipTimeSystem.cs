global using ShipTimeSystem = BallonTimeSystem;
