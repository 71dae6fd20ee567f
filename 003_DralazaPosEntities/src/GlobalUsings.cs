global using Dralaza.Pos.Entities.Contracts;
global using Dralaza.Pos.Framework.Exceptions;
global using Dralaza.Pos.Framework.Extensions;
global using Dralaza.Pos.Framework.Validation;
