// Namespaces that the game's using lines name; their classes stay global.
namespace SpeedRunning.Character { }
namespace SpeedRunning.Skateboard { }
namespace SpeedRunning.Skill { }
