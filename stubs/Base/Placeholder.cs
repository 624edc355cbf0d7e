namespace Siemens.Welrator.Hmi.Utah.Common.Base { public class Placeholder { } }
